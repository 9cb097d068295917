/*
 * Exposes a pixel shader packed in the assembly as an applicable effect. It carries no shader
 * parameters and is identified by a constant name.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;

namespace ImageShop.Effects
{
    /// <summary>
    /// Applies a wave effect across the image.
    /// </summary>
    public class WaveEffect : ShaderEffect
    {
        public WaveEffect()
        {
            PixelShader = new PixelShader() { UriSource = new Uri("/ImageShop;component/Effects/WaveEffect.ps", UriKind.Relative) };
        }
        public override string ToString()
        {
            return "Wave";
        }
    }
}
