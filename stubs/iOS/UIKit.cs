// Stand-in for the iOS UIKit framework over SkiaSharp: only the members the project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using SkiaSharp;

namespace UIKit
{
    public class UIColor : NSObject
    {
        public static UIColor White => new UIColor(SKColors.White);
        public static UIColor Black => new UIColor(SKColors.Black);

        internal readonly SKColor Color;

        UIColor(SKColor color)
        {
            Color = color;
        }

        public CGColor CGColor => new CGColor(Color);
    }

    public class UIImage : NSObject
    {
        internal readonly SKBitmap Bitmap;

        internal UIImage(SKBitmap bitmap)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// Loads an image file (PNG, JPEG, GIF, BMP, ...); as on iOS, a file that cannot be read
        /// or decoded fails the construction.
        /// </summary>
        public UIImage(string filename)
        {
            Bitmap = SKBitmap.Decode(filename) ?? throw new Exception("Could not initialize an instance of the type 'UIKit.UIImage'");
        }

        public static UIImage FromImage(CGImage image)
        {
            return new UIImage(image.Bitmap.Copy());
        }

        public CGSize Size => new CGSize(Bitmap.Width, Bitmap.Height);

        public CGImage CGImage => new CGImage(Bitmap);

        /// <summary>
        /// Draws the image scaled into the rectangle of the current image context.
        /// </summary>
        public void Draw(CGRect rect)
        {
            UIGraphics.GetCurrentContext().DrawImage(rect, CGImage);
        }

        public NSData AsPNG()
        {
            using (SKData data = Bitmap.Encode(SKEncodedImageFormat.Png, 100))
            {
                return new NSData(data.ToArray());
            }
        }

        public override void Dispose()
        {
            Bitmap.Dispose();
        }
    }

    [Flags]
    public enum UIFontDescriptorSymbolicTraits : uint
    {
        Italic = 1,
        Bold = 2,
    }

    public class UIFontDescriptor : NSObject
    {
        internal readonly string Family;
        internal readonly UIFontDescriptorSymbolicTraits Traits;

        internal UIFontDescriptor(string family, UIFontDescriptorSymbolicTraits traits)
        {
            Family = family;
            Traits = traits;
        }

        public UIFontDescriptor CreateWithTraits(UIFontDescriptorSymbolicTraits traits)
        {
            return new UIFontDescriptor(Family, traits);
        }
    }

    public class UIFont : NSObject
    {
        internal readonly SKTypeface Typeface;
        internal readonly nfloat PointSize;
        internal readonly UIFontDescriptorSymbolicTraits Traits;

        UIFont(SKTypeface typeface, nfloat size, UIFontDescriptorSymbolicTraits traits)
        {
            Typeface = typeface;
            PointSize = size;
            Traits = traits;
        }

        /// <summary>
        /// Returns null when no installed font family has that name.
        /// </summary>
        public static UIFont FromName(string name, nfloat size)
        {
            SKTypeface typeface = SKFontManager.Default.MatchFamily(name);
            if (typeface == null || !string.Equals(typeface.FamilyName, name, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return new UIFont(typeface, size, 0);
        }

        public static UIFont SystemFontOfSize(nfloat size)
        {
            return new UIFont(SKTypeface.Default, size, 0);
        }

        /// <summary>
        /// The face of the descriptor's family with its traits; a size of 0 keeps the size.
        /// </summary>
        public static UIFont FromDescriptor(UIFontDescriptor descriptor, nfloat size)
        {
            var style = new SKFontStyle(
                descriptor.Traits.HasFlag(UIFontDescriptorSymbolicTraits.Bold) ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal,
                SKFontStyleWidth.Normal,
                descriptor.Traits.HasFlag(UIFontDescriptorSymbolicTraits.Italic) ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
            // size is passed on as given, so 0 makes a zero-size font; UIKit, given 0, keeps the
            // point size from the descriptor instead.
            return new UIFont(SKFontManager.Default.MatchFamily(descriptor.Family, style) ?? SKTypeface.Default, size, descriptor.Traits);
        }

        public UIFontDescriptor FontDescriptor => new UIFontDescriptor(Typeface.FamilyName, Traits);

        /// <summary>
        /// A face without the bold or italic asked for is made bold or slanted.
        /// </summary>
        internal SKFont ToSKFont()
        {
            return new SKFont(Typeface, (float)PointSize)
            {
                Embolden = Traits.HasFlag(UIFontDescriptorSymbolicTraits.Bold) && !Typeface.IsBold,
                SkewX = (Traits.HasFlag(UIFontDescriptorSymbolicTraits.Italic) && !Typeface.IsItalic) ? -0.25f : 0,
            };
        }
    }

    public enum NSUnderlineStyle
    {
        None = 0,
        Single = 1,
    }

    public class UIStringAttributes
    {
        public UIFont Font;
        public UIColor ForegroundColor;
        public NSUnderlineStyle? UnderlineStyle;
        public NSUnderlineStyle? StrikethroughStyle;
    }

    /// <summary>
    /// NSString drawing: lines split at line feeds, each a font's line spacing high.
    /// </summary>
    public static class UIStringDrawing
    {
        public static CGSize GetSizeUsingAttributes(this NSString str, UIStringAttributes attributes)
        {
            using (SKFont font = attributes.Font.ToSKFont())
            {
                string[] lines = str.Value.Split('\n');
                return new CGSize(lines.Max(line => font.MeasureText(line)), lines.Length * font.Spacing);
            }
        }

        public static void DrawString(this NSString str, CGPoint point, UIStringAttributes attributes)
        {
            CGContext context = UIGraphics.GetCurrentContext();
            SKColor color = (attributes.ForegroundColor ?? UIColor.Black).Color;
            using (SKFont font = attributes.Font.ToSKFont())
            {
                SKFontMetrics metrics = font.Metrics;
                float y = (float)point.Y - metrics.Ascent;
                foreach (string line in str.Value.Split('\n'))
                {
                    float x = (float)point.X;
                    float width = font.MeasureText(line);
                    context.DrawText(line, x, y, font, color);
                    if (attributes.UnderlineStyle == NSUnderlineStyle.Single)
                    {
                        Rule(context, x, y + (metrics.UnderlinePosition ?? font.Size / 10), width, metrics.UnderlineThickness ?? font.Size / 15, color);
                    }
                    if (attributes.StrikethroughStyle == NSUnderlineStyle.Single)
                    {
                        Rule(context, x, y + (metrics.StrikeoutPosition ?? metrics.Ascent / 3), width, metrics.StrikeoutThickness ?? font.Size / 15, color);
                    }
                    y += font.Spacing;
                }
            }
        }

        static void Rule(CGContext context, float x, float y, float width, float thickness, SKColor color)
        {
            using (var paint = new SKPaint { Color = color })
            {
                context.Canvas.DrawRect(SKRect.Create(x, y, width, thickness), paint);
            }
        }
    }

    /// <summary>
    /// Image contexts on a stack, as in UIKit; each is a transparent bitmap at scale 1.
    /// </summary>
    public static class UIGraphics
    {
        [ThreadStatic]
        static Stack<CGContext> contexts;

        static Stack<CGContext> Contexts => contexts ??= new Stack<CGContext>();

        public static void BeginImageContext(CGSize size)
        {
            var bitmap = new SKBitmap(new SKImageInfo((int)size.Width, (int)size.Height, SKColorType.Rgba8888, SKAlphaType.Premul));
            bitmap.Erase(SKColors.Transparent);
            Contexts.Push(new CGContext(bitmap));
        }

        public static CGContext GetCurrentContext()
        {
            return Contexts.Count > 0 ? Contexts.Peek() : null;
        }

        public static UIImage GetImageFromCurrentImageContext()
        {
            CGContext context = GetCurrentContext();
            if (context == null)
            {
                return null;
            }
            context.Canvas.Flush();
            return new UIImage(context.Bitmap.Copy());
        }

        public static void EndImageContext()
        {
            CGContext context = Contexts.Pop();
            context.Dispose();
            context.Bitmap.Dispose();
        }
    }
}
