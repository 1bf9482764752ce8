// Stand-in for the iOS UIKit framework over SkiaSharp: only the members the project calls.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using SkiaSharp;

namespace UIKit
{
    public class UIColor : NSObject
    {
        public static UIColor White => new UIColor(SKColors.White);
        public static UIColor Black => new UIColor(SKColors.Black);

        readonly SKColor color;

        UIColor(SKColor color)
        {
            this.color = color;
        }

        public CGColor CGColor => new CGColor(color);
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

        public CGSize Size => new CGSize(Bitmap.Width, Bitmap.Height);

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

    public class UIFont : NSObject
    {
        internal readonly SKTypeface Typeface;
        internal readonly nfloat PointSize;

        UIFont(SKTypeface typeface, nfloat size)
        {
            Typeface = typeface;
            PointSize = size;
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
            return new UIFont(typeface, size);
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
