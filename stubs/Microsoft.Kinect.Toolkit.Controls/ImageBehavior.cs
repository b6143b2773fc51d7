// Stand-in for WpfAnimatedGif's ImageBehavior, which NuGet does not serve here: it decodes a GIF's
// frames with WPF's own GIF decoder and animates an Image through them. Each frame is drawn over
// the ones before it at its own offset; the GIF's disposal methods are not applied.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace WpfAnimatedGif
{
    /// <summary>
    /// Plays animated GIFs in an <see cref="Image"/>.
    /// </summary>
    public static class ImageBehavior
    {
        /// <summary>
        /// Shows the frames of the GIF file behind <paramref name="source"/> in turn, each for its
        /// own delay, over and over. Any other source, or a GIF of one frame, is shown as it is.
        /// </summary>
        public static void SetAnimatedSource(Image image, ImageSource source)
        {
            image.BeginAnimation(Image.SourceProperty, null);
            image.Source = source;

            var bitmap = source as BitmapImage;
            if (bitmap == null || bitmap.UriSource == null)
                return;
            var decoder = BitmapDecoder.Create(bitmap.UriSource, BitmapCreateOptions.None, BitmapCacheOption.OnLoad) as GifBitmapDecoder;
            if (decoder == null || decoder.Frames.Count < 2)
                return;

            int width = decoder.Frames.Max(frame => Query(frame, "/imgdesc/Left") + frame.PixelWidth);
            int height = decoder.Frames.Max(frame => Query(frame, "/imgdesc/Top") + frame.PixelHeight);
            var animation = new ObjectAnimationUsingKeyFrames { RepeatBehavior = RepeatBehavior.Forever };
            var time = TimeSpan.Zero;
            ImageSource picture = null;
            foreach (var frame in decoder.Frames)
            {
                var visual = new DrawingVisual();
                using (var context = visual.RenderOpen())
                {
                    if (picture != null)
                        context.DrawImage(picture, new Rect(0, 0, width, height));
                    context.DrawImage(frame, new Rect(Query(frame, "/imgdesc/Left"), Query(frame, "/imgdesc/Top"), frame.PixelWidth, frame.PixelHeight));
                }
                var target = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
                target.Render(visual);
                target.Freeze();
                picture = target;

                animation.KeyFrames.Add(new DiscreteObjectKeyFrame(picture, KeyTime.FromTimeSpan(time)));
                // The delay is given in hundredths of a second; a frame without one is shown for 0.1 s.
                int delay = Query(frame, "/grctlext/Delay");
                time += TimeSpan.FromMilliseconds(delay > 0 ? delay * 10 : 100);
            }
            animation.Duration = time;
            image.BeginAnimation(Image.SourceProperty, animation);
        }

        /// <summary>
        /// A number from the frame's metadata, or 0 where the frame has none.
        /// </summary>
        private static int Query(BitmapFrame frame, string query)
        {
            var metadata = frame.Metadata as BitmapMetadata;
            var value = metadata != null && metadata.ContainsQuery(query) ? metadata.GetQuery(query) : null;
            return value == null ? 0 : Convert.ToInt32(value);
        }
    }
}
