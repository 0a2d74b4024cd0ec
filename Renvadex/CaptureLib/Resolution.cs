/*
 * Describes a video mode (width, height, bits per pixel and frame rate) and gives two orderings
 * for sorting lists of modes. Equality and hashing both work on the text form, so modes that print
 * alike count as the same.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Renvadex.CaptureLib
{
	#region SortingFunctions

	public class ascendingSortResolution : IComparer<Resolution>
	{
		/// <summary>
		/// Sorting resolutions based on width, height and color depth
		/// </summary>
		public int Compare(Resolution first, Resolution second)
		{
			// Orders by width, then height, then bit depth, smallest first; for example, 640x480
			// comes before 640x720.
			if (first.Width > second.Width)
				return 1;

			else if (first.Width == second.Width)
			{
				if (first.Height > second.Height)
					return 1;

				else if (first.Height == second.Height)
				{
					if (first.Bpp > second.Bpp)
						return 1;
					return first.Bpp < second.Bpp ? -1 : 0;
				}
			}
			return -1;
		}

	}

	public class ascendingSortFrameRate : IComparer<Resolution>
	{

		/// <summary>
		/// Sorting resolutions based on frame rate 
		/// </summary>
		public int Compare(Resolution first, Resolution second)
		{
			// Returns 1 when first has the lower rate, so higher frame rates sort first; ties fall
			// to width, height and depth, larger first.
			if (first.FrameRate < second.FrameRate)
				return 1;

			else if (first.FrameRate == second.FrameRate)
			{
				if (first.Width < second.Width)
					return 1;

				else if (first.Width == second.Width)
				{
					if (first.Height < second.Height)
						return 1;

					else if (first.Height == second.Height)
					{

						if (first.Bpp < second.Bpp)
							return 1;

						return first.Bpp > second.Bpp ? -1 : 0;
					}
				}
			}
			return -1;
		}

	}
	#endregion

	//Describes a video resolution and framerate
	public class Resolution
	{
		public static IComparer<Resolution> AscendingSortResolutions()
		{
			// Returns the frame-rate ordering.
			return new ascendingSortFrameRate();
		}

		public override bool Equals(System.Object obj)
		{
			Resolution other = obj as Resolution;

			// Compares text forms, so a 1280x720x24 @30fps mode equals any other instance with
			// those four values.
			return (other != null && other.ToString().Equals(ToString()));
		}

		// override object.GetHashCode
		public override int GetHashCode()
		{
			// Hashes the same text that Equals compares, which keeps the two consistent.
			return ToString().GetHashCode();
		}

		public int Width { get; set; }
		public int Height { get; set; }
		public short Bpp { get; set; }//bits per pixel
		public double FrameRate { get; set; }

		public Resolution(int width, int height, short bpp, double framerate)
		{
			// Each value must be positive; zero or a negative value throws.
			if (width <= 0 || height <= 0 || bpp <= 0 || framerate <= 0)
				throw new Exception("Invalid Resolution");

			this.Width = width;
			this.Height = height;
			this.Bpp = bpp;
			this.FrameRate = framerate;
		}

		public override string ToString()
		{
			return Width + "x" + Height + "x" + Bpp + " @" + FrameRate + "fps";
		}
	}
}
