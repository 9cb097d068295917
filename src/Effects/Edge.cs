/*
 * Gives a WPF shader effect that applies the pixel shader compiled into the ImageShop assembly as
 * Effects/EdgeEffect.ps, named "Edge".
 */
using System;
using System.Windows.Media.Effects;

namespace ImageShop.Effects
{
    public class Edge : ShaderEffect
    {
        public Edge()
        {
            PixelShader = new PixelShader();
            PixelShader.UriSource = new Uri(@"/ImageShop;component/Effects/EdgeEffect.ps", UriKind.RelativeOrAbsolute);
        }
        public override string ToString()
        {
            return "Edge";
        }
    }
}
