using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace ImageShop.Effects
{
    /// <summary>
    /// Pixel shader effect whose compiled shader is loaded from a resource embedded in the
    /// ImageShop assembly.
    /// </summary>
    public class Sharpen : ShaderEffect
    {
        public Sharpen()
        {
            PixelShader = new PixelShader() { 

                // The UriSource property should be set
                // to a valid pack Uri such as the following. 
                UriSource = new System.Uri("/ImageShop;component/Effects/SharpenEffect.ps", System.UriKind.RelativeOrAbsolute) };
        }

        /// <summary>
        /// Returns the display name, so a list bound to effect instances shows this text.
        /// </summary>
        public override string ToString() { return "Sharpen"; }
    }

    /// <summary>
    /// Same pattern as Sharpen, using a different compiled shader resource.
    /// </summary>
    public class Pulse : ShaderEffect
    {
        public Pulse()
        {
            PixelShader = new PixelShader()
            {

                // The UriSource property should be set
                // to a valid pack Uri such as the following. 
                UriSource = new System.Uri("/ImageShop;component/Effects/PulseEffect.ps", System.UriKind.RelativeOrAbsolute)
            };
        }

        /// <summary>
        /// Display name shown wherever the effect object is rendered as text.
        /// </summary>
        public override string ToString() { return "Pulse"; }
    }
}
