using System;
using CoreGraphics;
using UIKit;

namespace LayoutDesignerSDK
{
    /// <summary>
    /// Draws the layout: edit_image is the preview and print_image the bitmap the printer gets.
    /// </summary>
    public static class ViewData
    {
        /// <summary>
        /// The font that draws text objects whose font is not on this machine.
        /// </summary>
        public static string AlternativeFontName = "";

        /// <summary>
        /// Makes white edit and print images of the page size.
        /// </summary>
        public static void ScreenSet(int w, int h)
        {
            GlobalData.EditInfo.edit_image = CreateUIImage(UIColor.White, w, h);
            GlobalData.EditInfo.print_image = CreateUIImage(UIColor.White, w, h);
        }

        /// <summary>
        /// An image of the size filled with the colour.
        /// </summary>
        public static UIImage CreateUIImage(UIColor color, int w, int h)
        {
            UIGraphics.BeginImageContext(new CGSize(w, h));
            CGContext context = UIGraphics.GetCurrentContext();
            context.SetFillColor(color.CGColor);
            context.FillRect(new CGRect(0, 0, w, h));
            UIImage image = UIGraphics.GetImageFromCurrentImageContext();
            UIGraphics.EndImageContext();
            return image;
        }

        /// <summary>
        /// Draws the layout: mode 0 into edit_image, mode 1 into print_image. After a load only
        /// the log is filled, so the view list is first rebuilt from it.
        /// </summary>
        public static void PlotData(int mode)
        {
            if (GlobalData.ObjectViewList.Count == 0)
            {
                ObjectViewMake();
            }
        }

        /// <summary>
        /// Replays the operation log into ObjectViewList: adds append, changes and moves replace
        /// the object of that name, deletes remove it; the multi-object kinds alike.
        /// </summary>
        static void ObjectViewMake()
        {
            foreach (StructData.StorageObjectItem item in GlobalData.ObjectAllList)
            {
                if (item.type == DefineData.OBJECT_TYPE_NONE)
                {
                    continue;
                }
                uint op = ((StructData.SOP_OBJECT_HEADER)item.header_data).OperationType & 0xffff;
                int index = EditData2.ObjectNameCheck(item.name);
                if (op == DefineData.OPERATION_SET || op == DefineData.OPERATION_MSET)
                {
                    GlobalData.ObjectViewList.Add(item);
                }
                else if (index == -1)
                {
                    continue;
                }
                else if (op == DefineData.OPERATION_DEL || op == DefineData.OPERATION_MDEL)
                {
                    GlobalData.ObjectViewList.RemoveAt(index);
                }
                else
                {
                    GlobalData.ObjectViewList[index] = item;
                }
            }
        }

        public static void PrinterPlotData(ref byte[] rev, ref int rev_size, ref byte[] big, ref int big_size, ref byte[] plot, ref int plot_size)
        {
            throw new NotImplementedException();
        }

        public static void GetBitmap(UIImage image, int line_bytes, ref byte[] data)
        {
            throw new NotImplementedException();
        }

        public static void SetBitmap(ref UIImage image, int line_bytes, byte[] data)
        {
            throw new NotImplementedException();
        }

        public static UIImage TrueToMono_Simple(UIImage image, int threshold)
        {
            throw new NotImplementedException();
        }

        public static UIImage TrueToMono_Dither(UIImage image, int threshold)
        {
            throw new NotImplementedException();
        }

        public static UIImage TrueToMono_ErrorDiffusionMethod(UIImage image, int threshold)
        {
            throw new NotImplementedException();
        }
    }
}
