/*
 * Save and LoadImages work as a pair. Save names each picture by its position, hands the PNG bytes
 * to the caller, and writes XAML in which the Image keeps only that name. LoadImages later asks
 * the caller for a stream by the same name, so the caller decides where pictures live: a folder or
 * package entries. GetImages walks the logical tree, so it also finds pictures inside UI
 * containers in the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// Flow content to and from XAML text. XamlWriter cannot keep a picture that was not loaded from
    /// a URI, so each picture is written as a PNG on its own; the Image keeps that file's name in its
    /// Uid and loses its Source in the XAML. LoadImages puts the pictures back.
    /// </summary>
    internal static class FlowDocumentXaml
    {
        public static string Save(DependencyObject root, Func<int, string> imageName, Action<string, byte[]> writeImage)
        {
            // Only images with a bitmap source are detached, and the index given to imageName
            // counts only those, starting from 0.
            var images = GetImages(root).Where(i => i.Source is BitmapSource).ToList();
            var sources = new List<System.Windows.Media.ImageSource>();
            for (int i = 0; i < images.Count; i++)
            {
                string name = imageName(i);
                writeImage(name, ToPng((BitmapSource)images[i].Source));
                sources.Add(images[i].Source);
                images[i].Uid = name;
                images[i].Source = null;
            }
            try
            {
                return XamlWriter.Save(root);
            }
            finally
            {
                // The sources go back even when XamlWriter throws, so the live document keeps
                // showing its pictures.
                for (int i = 0; i < images.Count; i++)
                    images[i].Source = sources[i];
            }
        }

        public static void LoadImages(DependencyObject root, Func<string, Stream> open)
        {
            foreach (var image in GetImages(root))
            {
                // An image that already has a source or has no name is left alone, so a second
                // call loads nothing new.
                if (image.Source != null || string.IsNullOrEmpty(image.Uid)) continue;
                using (Stream stream = open(image.Uid))
                {
                    if (stream == null) continue;
                    var bmp = new BitmapImage();
                    bmp.BeginInit();
                    // OnLoad reads the whole stream now, so the stream can be disposed when the
                    // using block ends; Freeze makes the bitmap usable from other threads.
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.StreamSource = stream;
                    bmp.EndInit();
                    bmp.Freeze();
                    image.Source = bmp;
                }
            }
        }

        public static List<Image> GetImages(DependencyObject root)
        {
            var list = new List<Image>();
            Collect(root, list);
            return list;
        }

        private static void Collect(DependencyObject node, List<Image> list)
        {
            if (node is Image) list.Add((Image)node);
            foreach (object child in LogicalTreeHelper.GetChildren(node))
            {
                if (child is DependencyObject) Collect((DependencyObject)child, list);
            }
        }

        private static byte[] ToPng(BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var ms = new MemoryStream())
            {
                encoder.Save(ms);
                return ms.ToArray();
            }
        }
    }
}
