using System;
using BrareLix.Interfaces;
using SkiaSharp;
using Xamarin.Forms;

[assembly: Dependency(typeof(BrareLix.Services.ImageUtil))]
namespace BrareLix.Services
{
	public class ImageUtil : IImageUtil
	{
		/// <summary>
		/// Scales the image down to width wide (a narrower one keeps its size) and returns it as
		/// JPEG. A height of 0 keeps the aspect ratio.
		/// </summary>
		public byte[] ResizeImage(string path, int width, int height)
		{
			using (var original = SKBitmap.Decode(path) ?? throw new ArgumentException("Not an image: " + path))
			{
				width = Math.Min(width, original.Width);
				if (height == 0)
					height = (int)Math.Round((double)original.Height * width / original.Width);
				using (var resized = original.Resize(new SKImageInfo(width, height), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
				using (var data = resized.Encode(SKEncodedImageFormat.Jpeg, 90))
					return data.ToArray();
			}
		}
	}
}
