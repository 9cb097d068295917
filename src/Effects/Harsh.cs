/*
 * Gives a WPF shader effect that applies the pixel shader compiled into the ImageShop assembly as
 * Effects/HarshEffect.ps, named "Harsh".
 */
using System;
using System.Windows.Media.Effects;

namespace ImageShop.Effects
{
    public class Harsh : ShaderEffect
    {
        public Harsh()
        {
            PixelShader = new PixelShader();
            PixelShader.UriSource = new Uri(@"/ImageShop;component/Effects/HarshEffect.ps", UriKind.RelativeOrAbsolute);
        }
        public override string ToString()
        {
            return "Harsh";
        }
    }
}
