/*
 * Reads the symbology, direction, text, output path and an optional width and height from the
 * command line. It asks the library for the natural size unless a width and height are given,
 * draws the bitmap and saves it as PNG. It exits with 2 on bad usage, 1 on any thrown error and 0
 * on success.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Library;

namespace Example
{
	/// <summary>
	/// Draws a text as a barcode and saves it as PNG:
	/// Example &lt;code128|code39&gt; &lt;horizontal|vertical&gt; &lt;text&gt; &lt;file.png&gt; [width height]
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			if ((args.Length != 4 && args.Length != 6) || (args[0] != "code128" && args[0] != "code39"))
			{
				Console.Error.WriteLine("usage: <code128|code39> <horizontal|vertical> <text> <file.png> [width height]");
				return 2;
			}
			bool code39 = args[0] == "code39";
			string text = args[2];
			try
			{
				// The name is matched ignoring case, and an unknown name throws, which ends in
				// exit code 1.
				BarCodeDir dir = (BarCodeDir)Enum.Parse(typeof(BarCodeDir), args[1], true);
				Size size = code39 ? BarCode.Code39Size(text, dir) : BarCode.Code128Size(text, dir);
				if (args.Length == 6)
				{
					// The given size replaces the computed one, and a smaller one can make the
					// drawing call throw.
					size = new Size(int.Parse(args[4]), int.Parse(args[5]));
				}
				using (Bitmap bitmap = code39 ? BarCode.Code39(text, dir, size) : BarCode.Code128(text, dir, size))
				{
					bitmap.Save(args[3], ImageFormat.Png);
					Console.WriteLine(bitmap.Width + " x " + bitmap.Height);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			return 0;
		}
	}
}
