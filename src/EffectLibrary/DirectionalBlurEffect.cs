/*
 * WPF shader effect that passes an input brush, an angle and a blur amount to a pixel shader.
 * Input feeds sampler register 0, and Angle and BlurAmount feed constant registers 0 and 1. All
 * instances share one static PixelShader object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media;

namespace EffectLibrary
{
    public class DirectionalBlurEffect : ShaderEffect
    {
        public static readonly DependencyProperty InputProperty =
           ShaderEffect.RegisterPixelShaderSamplerProperty("Input",
           typeof(DirectionalBlurEffect), 0);

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double),
            typeof(DirectionalBlurEffect),
            new UIPropertyMetadata(0.0, PixelShaderConstantCallback(0)));

        public static readonly DependencyProperty BlurAmountProperty =
            DependencyProperty.Register("BlurAmount", typeof(double),
            typeof(DirectionalBlurEffect),
            new UIPropertyMetadata(0.0, PixelShaderConstantCallback(1)));

        public Brush Input
        {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public double BlurAmount
        {
            get { return (double)GetValue(BlurAmountProperty); }
            set { SetValue(BlurAmountProperty, value); }
        }

        private static PixelShader pixelShader = new PixelShader();

        static DirectionalBlurEffect()
        {
        }

        public DirectionalBlurEffect()
        {
            this.PixelShader = pixelShader;
            
            // The property callbacks fire only when a value changes, so these calls push the
            // current values, including the 0.0 defaults, to the shader registers when the effect
            // is created.
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(AngleProperty);
            UpdateShaderValue(BlurAmountProperty);
        }
    }
}
