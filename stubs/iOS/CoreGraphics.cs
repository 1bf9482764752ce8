// Stand-in for the iOS CoreGraphics framework over SkiaSharp: only the members the project calls.
// A context is an SKCanvas over an SKBitmap; its coordinates run from the top-left corner, as in a
// UIKit image context, and a bitmap context's rows lie in memory top row first, as on iOS.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace CoreGraphics
{
    public struct CGSize
    {
        public nfloat Width;
        public nfloat Height;

        public CGSize(nfloat width, nfloat height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct CGPoint
    {
        public nfloat X;
        public nfloat Y;

        public CGPoint(nfloat x, nfloat y)
        {
            X = x;
            Y = y;
        }
    }

    public struct CGRect
    {
        public nfloat X;
        public nfloat Y;
        public nfloat Width;
        public nfloat Height;

        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        internal SKRect ToSKRect()
        {
            return SKRect.Create((float)X, (float)Y, (float)Width, (float)Height);
        }
    }

    public class CGColor : IDisposable
    {
        internal readonly SKColor Color;

        internal CGColor(SKColor color)
        {
            Color = color;
        }

        public void Dispose()
        {
        }
    }

    public class CGColorSpace : IDisposable
    {
        public static CGColorSpace CreateDeviceRGB()
        {
            return new CGColorSpace();
        }

        public void Dispose()
        {
        }
    }

    public enum CGImageAlphaInfo
    {
        PremultipliedLast = 1,
    }

    public enum CGBlendMode
    {
        Normal = 0,
        Difference = 10,
    }

    public class CGImage : IDisposable
    {
        internal readonly SKBitmap Bitmap;

        internal CGImage(SKBitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public nint Width => Bitmap.Width;
        public nint Height => Bitmap.Height;

        public void Dispose()
        {
        }
    }

    public class CGContext : IDisposable
    {
        internal readonly SKBitmap Bitmap;
        internal readonly SKCanvas Canvas;
        SKPaint fill = new SKPaint { Style = SKPaintStyle.Fill };
        SKPaint stroke = new SKPaint { Style = SKPaintStyle.Stroke, StrokeWidth = 1 };
        readonly Stack<(SKPaint, SKPaint)> states = new Stack<(SKPaint, SKPaint)>();
        readonly SKPath path = new SKPath();

        internal CGContext(SKBitmap bitmap)
        {
            Bitmap = bitmap;
            Canvas = new SKCanvas(bitmap);
        }

        public void SetFillColor(CGColor color)
        {
            fill.Color = color.Color;
        }

        public void SetStrokeColor(CGColor color)
        {
            stroke.Color = color.Color;
        }

        public void SetLineWidth(nfloat width)
        {
            stroke.StrokeWidth = (float)width;
        }

        /// <summary>
        /// Dash lengths alternate drawn and skipped; no lengths draws a solid line.
        /// </summary>
        public void SetLineDash(nfloat phase, nfloat[] lengths)
        {
            stroke.PathEffect = (lengths == null || lengths.Length == 0) ? null
                : SKPathEffect.CreateDash(Array.ConvertAll(lengths, l => (float)l), (float)phase);
        }

        public void SetBlendMode(CGBlendMode mode)
        {
            fill.BlendMode = stroke.BlendMode = (mode == CGBlendMode.Difference) ? SKBlendMode.Difference : SKBlendMode.SrcOver;
        }

        public void SaveState()
        {
            Canvas.Save();
            states.Push((fill.Clone(), stroke.Clone()));
        }

        public void RestoreState()
        {
            Canvas.Restore();
            (fill, stroke) = states.Pop();
        }

        public void TranslateCTM(nfloat tx, nfloat ty)
        {
            Canvas.Translate((float)tx, (float)ty);
        }

        /// <summary>
        /// A positive angle turns clockwise on the page, as in a UIKit context.
        /// </summary>
        public void RotateCTM(nfloat angle)
        {
            Canvas.RotateRadians((float)angle);
        }

        public void ClipToRect(CGRect rect)
        {
            Canvas.ClipRect(rect.ToSKRect());
        }

        public void FillRect(CGRect rect)
        {
            Canvas.DrawRect(rect.ToSKRect(), fill);
        }

        public void StrokeRect(CGRect rect)
        {
            Canvas.DrawRect(rect.ToSKRect(), stroke);
        }

        public void MoveTo(nfloat x, nfloat y)
        {
            path.MoveTo((float)x, (float)y);
        }

        public void AddLineToPoint(nfloat x, nfloat y)
        {
            path.LineTo((float)x, (float)y);
        }

        public void StrokePath()
        {
            Canvas.DrawPath(path, stroke);
            path.Reset();
        }

        /// <summary>
        /// This stub draws the image upright in the rectangle. CoreGraphics puts the image's bottom
        /// row at the rectangle's origin, so in a top-left UIKit context a real image comes out
        /// upside down.
        /// </summary>
        public void DrawImage(CGRect rect, CGImage image)
        {
            Canvas.DrawBitmap(image.Bitmap, rect.ToSKRect());
        }

        internal void DrawText(string text, float x, float y, SKFont font, SKColor color)
        {
            using (var paint = new SKPaint { Color = color, IsAntialias = true })
            {
                Canvas.DrawText(text, x, y, font, paint);
            }
        }

        public virtual void Dispose()
        {
            Canvas.Dispose();
            fill.Dispose();
            stroke.Dispose();
            path.Dispose();
        }
    }

    /// <summary>
    /// A context that draws into the caller's bytes: 8-bit RGBA rows of bytesPerRow.
    /// </summary>
    public class CGBitmapContext : CGContext
    {
        /// <summary>
        /// bitsPerComponent, colorSpace and bitmapInfo are ignored, and the pixels are always 8-bit
        /// premultiplied RGBA. Here the origin is the top-left corner, whereas a CoreGraphics
        /// bitmap context puts y = 0 at the bottom row, which is the last row in memory.
        /// </summary>
        public CGBitmapContext(byte[] data, nint width, nint height, nint bitsPerComponent, nint bytesPerRow, CGColorSpace colorSpace, CGImageAlphaInfo bitmapInfo)
            : base(Install(data, (int)width, (int)height, (int)bytesPerRow))
        {
        }

        static SKBitmap Install(byte[] data, int width, int height, int bytesPerRow)
        {
            var bitmap = new SKBitmap();
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            bitmap.InstallPixels(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Premul), handle.AddrOfPinnedObject(),
                bytesPerRow, (address, context) => ((GCHandle)context).Free(), handle);
            return bitmap;
        }

        public CGImage ToImage()
        {
            Canvas.Flush();
            return new CGImage(Bitmap.Copy());
        }

        public override void Dispose()
        {
            base.Dispose();
            Bitmap.Dispose();
        }
    }
}
