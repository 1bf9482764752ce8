// Stand-in for the iOS CoreGraphics framework over SkiaSharp: only the members the project calls.
// A context is an SKCanvas over an SKBitmap; its coordinates run from the top-left corner, as
// in a UIKit image context.
using System;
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

    public class CGContext : IDisposable
    {
        internal readonly SKBitmap Bitmap;
        internal readonly SKCanvas Canvas;
        readonly SKPaint fill = new SKPaint { Style = SKPaintStyle.Fill };

        internal CGContext(SKBitmap bitmap)
        {
            Bitmap = bitmap;
            Canvas = new SKCanvas(bitmap);
        }

        public void SetFillColor(CGColor color)
        {
            fill.Color = color.Color;
        }

        public void FillRect(CGRect rect)
        {
            Canvas.DrawRect(rect.ToSKRect(), fill);
        }

        public virtual void Dispose()
        {
            Canvas.Dispose();
            fill.Dispose();
        }
    }
}
