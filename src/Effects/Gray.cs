/*
 * Loads a compiled pixel shader from this assembly's resources and exposes it as an effect, with a
 * fixed name returned as its text.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;

namespace ImageShop.Effects
{
    /// <summary>
    /// Strips all color from the image.
    /// </summary>
    public class Gray : ShaderEffect
    {
        public Gray()
        {
            PixelShader = new PixelShader() { UriSource = new Uri("/ImageShop;component/Effects/GrayEffect.ps", UriKind.Relative) };
        }
        public override string ToString()
        {
            return "Gray";
        }
    }
}
