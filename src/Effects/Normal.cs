/*
 * Gives a WPF shader effect that applies the pixel shader compiled into the ImageShop assembly as
 * Effects/NormalEffect.ps, and shows as "Normal".
 */
using System;
using System.Windows.Media.Effects;

namespace ImageShop.Effects
{
    public class Normal : ShaderEffect
    {
        public Normal()
        {
            PixelShader = new PixelShader();
            PixelShader.UriSource = new Uri(@"/ImageShop;component/Effects/NormalEffect.ps", UriKind.RelativeOrAbsolute);
        }
        public override string ToString()
        {
            return "Normal";
        }
    }
}
