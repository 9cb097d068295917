/*
 * Wraps the resource-packed invert shader as an effect that can be set on any element, reporting a
 * short fixed name from ToString.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;

namespace ImageShop.Effects
{
    /// <summary>
    /// Inverts pixel values.
    /// </summary>
    public class Invert : ShaderEffect
    {
        public Invert()
        {
            PixelShader = new PixelShader() { UriSource = new Uri("/ImageShop;component/Effects/InvertEffect.ps", UriKind.Relative) };
        }
        public override string ToString()
        {
            return "Invert";
        }
    }
}
