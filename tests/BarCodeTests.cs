/*
 * These tests check the drawn bars against published module patterns, that scaling widens each
 * module evenly, and that bad characters and too-small sizes throw messages naming the calling
 * method. Draw requests the library's own size, optionally scaled, and Pixels flattens the bar
 * axis into a string of ones and zeros that each test compares.
 */
using System;
using System.Drawing;
using System.Text;
using Library;
using Xunit;

namespace Library.Tests
{
	public class BarCodeTests
	{
		/// <summary>
		/// Ten white modules, expected on both ends of every drawing at scale one.
		/// </summary>
		const string QuietZone = "0000000000";

		// Draws text at the size its Size method returns, times scale.
		static Bitmap Draw(bool code39, string text, BarCodeDir dir, int scale)
		{
			Size size = code39 ? BarCode.Code39Size(text, dir) : BarCode.Code128Size(text, dir);
			// Both dimensions are scaled, so scale 3 asks for three times the width and height.
			size = new Size(size.Width * scale, size.Height * scale);
			return code39 ? BarCode.Code39(text, dir, size) : BarCode.Code128(text, dir, size);
		}

		// The pixels along the bar axis, black = 1; Vertical runs from the bottom edge upward.
		static string Pixels(Bitmap bitmap, BarCodeDir dir)
		{
			StringBuilder pixels = new StringBuilder();
			int length = dir == BarCodeDir.Horizontal ? bitmap.Width : bitmap.Height;
			for (int i=0; i<length; i++)
			{
				Color color = dir == BarCodeDir.Horizontal
					? bitmap.GetPixel(i, bitmap.Height / 2)
					: bitmap.GetPixel(bitmap.Width / 2, bitmap.Height - i - 1);
				// Red below half intensity counts as a bar, which tolerates gray edges.
				pixels.Append(color.R < 128 ? '1' : '0');
			}
			return pixels.ToString();
		}

		[Theory]
		[InlineData(BarCodeDir.Horizontal)]
		[InlineData(BarCodeDir.Vertical)]
		public void Code128DrawsThePublishedModules(BarCodeDir dir)
		{
			// Start B, 'A' (33), '=' (29), 'B' (34), check (104 + 33 + 2 * 29 + 3 * 34) % 103 = 91, stop.
			string expected = QuietZone + "11010010000" + "10100011000" + "11100110010" + "10001011000"
				+ "11110110110" + "1100011101011" + QuietZone;
			using (Bitmap bitmap = Draw(false, "A=B", dir, 1))
			{
				// At scale one the bitmap must keep exactly the requested size.
				Assert.Equal(BarCode.Code128Size("A=B", dir), bitmap.Size);
				// Matching the whole string also fixes the length: 10 + 5 * 11 + 13 + 10 = 88
				// pixels.
				Assert.Equal(expected, Pixels(bitmap, dir));
			}
		}

		[Theory]
		[InlineData(BarCodeDir.Horizontal)]
		[InlineData(BarCodeDir.Vertical)]
		public void Code39DrawsThePublishedModules(BarCodeDir dir)
		{
			// '*', 'A', '1', '*' with narrow 1 and wide 2 modules, each followed by a narrow gap.
			string expected = QuietZone + "100101101101" + "0" + "110101001011" + "0" + "110100101011" + "0"
				+ "100101101101" + QuietZone;
			using (Bitmap bitmap = Draw(true, "A1", dir, 1))
			{
				Assert.Equal(BarCode.Code39Size("A1", dir), bitmap.Size);
				// The expected length is 10 + 4 * 12 + 3 + 10 = 71 pixels.
				Assert.Equal(expected, Pixels(bitmap, dir));
			}
		}

		[Theory]
		[InlineData(false, BarCodeDir.Horizontal)]
		[InlineData(false, BarCodeDir.Vertical)]
		[InlineData(true, BarCodeDir.Horizontal)]
		[InlineData(true, BarCodeDir.Vertical)]
		public void ThreeTimesTheSizeDrawsEachModuleThreePixelsWide(bool code39, BarCodeDir dir)
		{
			StringBuilder expected = new StringBuilder();
			using (Bitmap bitmap = Draw(code39, "HELLO 12", dir, 1))
			{
				foreach (char pixel in Pixels(bitmap, dir))
				{
					// Each scale-one pixel is repeated three times, so "10" must become "111000"
					// at scale 3.
					expected.Append(pixel, 3);
				}
			}
			using (Bitmap bitmap = Draw(code39, "HELLO 12", dir, 3))
			{
				Assert.Equal(expected.ToString(), Pixels(bitmap, dir));
			}
		}

		[Fact]
		public void UnsupportedCharactersThrow()
		{
			// A control character below the space is rejected by Code128.
			Exception code128 = Assert.Throws<Exception>(() => Draw(false, "A\u001fB", BarCodeDir.Horizontal, 1));
			Assert.Equal("Library.BarCode.Code128 - Character \"\u001f\" not supported.", code128.Message);
			// Code39 rejects lowercase letters, so "b" throws although "A" is accepted.
			Exception code39 = Assert.Throws<Exception>(() => Draw(true, "Ab", BarCodeDir.Horizontal, 1));
			Assert.Equal("Library.BarCode.Code39 - Character \"b\" not supported.", code39.Message);
		}

		[Theory]
		[InlineData(BarCodeDir.Horizontal)]
		[InlineData(BarCodeDir.Vertical)]
		public void ASizeOnePixelShortThrows(BarCodeDir dir)
		{
			// Size addition shortens only the bar axis by one pixel and leaves the other dimension
			// as computed.
			Size shorter = dir == BarCodeDir.Horizontal ? new Size(-1, 0) : new Size(0, -1);
			Size code128 = BarCode.Code128Size("AB", dir) + shorter;
			Exception error = Assert.Throws<Exception>(() => BarCode.Code128("AB", dir, code128));
			Assert.Equal("Library.BarCode.Code128 - Size too small", error.Message);
			Size code39 = BarCode.Code39Size("AB", dir) + shorter;
			error = Assert.Throws<Exception>(() => BarCode.Code39("AB", dir, code39));
			Assert.Equal("Library.BarCode.Code39 - Size too small", error.Message);
		}
	}
}
