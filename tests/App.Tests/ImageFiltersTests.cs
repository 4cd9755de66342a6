/*
 * Drives each ImageFilters method on small hand-built arrays in B, G, R order and checks chosen
 * pixels against values worked out by hand. Filled gives a single colour and Numbered gives values
 * that show where a pixel came from. Pixel reads one pixel's three channels so they can be
 * compared as an array.
 */
using App.Imaging;
using Xunit;

namespace App.Tests
{
    public class ImageFiltersTests
    {
        private readonly ImageFilters filters = new ImageFilters();

        // An image of one colour, channels B, G, R.
        private static byte[,,] Filled(int height, int width, byte b, byte g, byte r)
        {
            byte[,,] image = new byte[height, width, 3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    image[y, x, 0] = b;
                    image[y, x, 1] = g;
                    image[y, x, 2] = r;
                }
            }
            return image;
        }

        // Pixel (y, x) is 10y + x in every channel.
        private static byte[,,] Numbered(int height, int width)
        {
            byte[,,] image = new byte[height, width, 3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        // The value shows the position only while the width is at most 10; the 12
                        // × 12 image below is used only for its size.
                        image[y, x, c] = (byte)(10 * y + x);
                    }
                }
            }
            return image;
        }

        private static byte[] Pixel(byte[,,] image, int y, int x)
        {
            return new[] { image[y, x, 0], image[y, x, 1], image[y, x, 2] };
        }

        [Fact]
        public void CopyImageGivesAnEqualSeparateArray()
        {
            byte[,,] image = Numbered( 3, 4 );
            byte[,,] copy = filters.CopyImage( image );
            Assert.Equal( image, copy );
            // Equal contents in a separate array mean a filter can work on the copy without
            // touching its input.
            Assert.NotSame( image, copy );
        }

        [Fact]
        public void DownscaleRoundsPartialBlocksUpAndKeepsTheLastPixelOfEachBlock()
        {
            // 10 rows in blocks of 3 give three full blocks and one block of a single row, 4 in
            // all.
            byte[,,] partial = filters.Downscale( Numbered( 10, 10 ), 3 );
            Assert.Equal( 4, partial.GetLength( 0 ) );
            Assert.Equal( 4, partial.GetLength( 1 ) );
            Assert.Equal( 99, partial[3, 3, 0] );   // the block of rows and columns 9 holds pixel (9, 9)
            Assert.Equal( 22, partial[0, 0, 1] );   // the block 0..2 ends with pixel (2, 2)

            // 12 divides by 3 exactly, so no extra block is added.
            byte[,,] exact = filters.Downscale( Numbered( 12, 12 ), 3 );
            Assert.Equal( 4, exact.GetLength( 0 ) );
            Assert.Equal( 4, exact.GetLength( 1 ) );
        }

        [Fact]
        public void AutoContrastStretchesTheRangeAndKeepsValuesBelowTheLowerBound()
        {
            // 200 pixels: one of 10 (0.5%, not past the cut), 99 of 100, 100 of 150.
            byte[,,] image = Filled( 20, 10, 150, 150, 150 );
            // The first 100 pixels in row order, rows 0 to 9, become 100, and rows 10 to 19 stay
            // 150. Pixel (0, 0) is then set to 10.
            for (int i = 0; i < 100; i++)
            {
                image[i / 10, i % 10, 0] = image[i / 10, i % 10, 1] = image[i / 10, i % 10, 2] = 100;
            }
            image[0, 0, 0] = image[0, 0, 1] = image[0, 0, 2] = 10;

            // Level 1: lower bound 40; 100..150 is stretched to 40..255.
            byte[,,] result = filters.AutoContrast( image, 1 );
            Assert.Equal( new byte[] { 10, 10, 10 }, Pixel( result, 0, 0 ) );
            Assert.Equal( new byte[] { 40, 40, 40 }, Pixel( result, 0, 1 ) );
            Assert.Equal( new byte[] { 255, 255, 255 }, Pixel( result, 19, 9 ) );

            // A level above 3 counts as 3: lower bound 0.
            Assert.Equal( 0, filters.AutoContrast( image, 5 )[0, 1, 0] );

            // A channel of one value has no range to stretch and keeps it.
            Assert.Equal( new byte[] { 128, 60, 200 }, Pixel( filters.AutoContrast( Filled( 2, 2, 128, 60, 200 ), 3 ), 1, 1 ) );
        }

        [Fact]
        public void AdjustHsvRaisesTheSaturationOfColouredPixelsAndLeavesGrayAlone()
        {
            byte[,,] image = Filled( 1, 3, 100, 100, 200 );
            image[0, 1, 0] = 150;   // R 200, G 100, B 150: hue -30, i.e. 330
            image[0, 2, 0] = image[0, 2, 1] = image[0, 2, 2] = 128;

            // Level 2 adds 0.1 to the saturation 0.5 of both coloured pixels, value 200 stays.
            byte[,,] result = filters.AdjustHsv( image, 2 );
            // Hue 0 and value 200 with saturation 0.6 put the minimum at 200 × 0.4 = 80, so B and
            // G both become 80.
            Assert.Equal( new byte[] { 80, 80, 200 }, Pixel( result, 0, 0 ) );
            // B sat halfway between min 100 and max 200, and it stays halfway in the new 80 to 200
            // range: 80 + 0.5 × 120 = 140.
            Assert.Equal( new byte[] { 140, 80, 200 }, Pixel( result, 0, 1 ) );
            Assert.Equal( new byte[] { 128, 128, 128 }, Pixel( result, 0, 2 ) );
        }

        [Fact]
        public void Blur3x3AveragesInteriorPixelsAndCopiesTheBorder()
        {
            byte[,,] result = filters.Blur3x3( Numbered( 3, 3 ) );
            Assert.Equal( 11, result[1, 1, 0] );   // (0+1+2+10+11+12+20+21+22) / 9
            // (2, 2) is on the border and keeps its own value 22.
            Assert.Equal( 22, result[2, 2, 1] );
        }

        [Fact]
        public void BoxBlurAveragesTheWholeWindowAndLeavesTheEdgeBlack()
        {
            byte[,,] result = filters.BoxBlur( Numbered( 5, 5 ), 2 );
            Assert.Equal( 22, result[2, 2, 0] );   // mean of the 25 pixels, 10*2 + 2
            // The windows of (1, 2) and (4, 4) reach past the image, so these pixels are 0 in the
            // result instead of their inputs 12 and 44.
            Assert.Equal( 0, result[1, 2, 0] );
            Assert.Equal( 0, result[4, 4, 2] );
        }

        [Fact]
        public void IntegralBlurGivesTheMeanOfItsBlockInsideAndCopiesTheEdge()
        {
            byte[,,] result = filters.IntegralBlur( Numbered( 4, 4 ), 1 );
            // 27.5 is truncated to 27, while (1, 1) and (3, 3) keep their own values 11 and 33.
            Assert.Equal( 27, result[2, 2, 0] );   // (22 + 23 + 32 + 33) / 4
            Assert.Equal( 11, result[1, 1, 1] );
            Assert.Equal( 33, result[3, 3, 2] );

            // Radius 0 blurs nothing.
            Assert.Equal( 22, filters.IntegralBlur( Numbered( 4, 4 ), 0 )[2, 2, 0] );
        }

        [Fact]
        public void ToGrayscaleAndApplySepiaWeighTheChannels()
        {
            byte[,,] image = Filled( 1, 2, 255, 255, 255 );
            image[0, 1, 0] = image[0, 1, 1] = 0;   // pure red

            byte[,,] gray = filters.ToGrayscale( image );
            Assert.Equal( new byte[] { 255, 255, 255 }, Pixel( gray, 0, 0 ) );
            Assert.Equal( new byte[] { 76, 76, 76 }, Pixel( gray, 0, 1 ) );

            // Sepia of white gives B 145, G 200, R 240, so the channels are weighted unequally and
            // blue comes out lowest.
            Assert.Equal( new byte[] { 145, 200, 240 }, Pixel( filters.ApplySepia( image ), 0, 0 ) );
        }

        [Fact]
        public void ThresholdTurnsAPixelWhiteWhenAnyChannelExceedsIt()
        {
            byte[,,] image = Filled( 1, 2, 100, 100, 100 );
            image[0, 1, 0] = 101;

            byte[,,] result = filters.Threshold( image, 100 );
            Assert.Equal( new byte[] { 0, 0, 0 }, Pixel( result, 0, 0 ) );
            // 100 in every channel stays black, so a channel must be strictly above the threshold,
            // and one such channel is enough.
            Assert.Equal( new byte[] { 255, 255, 255 }, Pixel( result, 0, 1 ) );
        }

        [Fact]
        public void ErodeAndDilateChangeTheGivenArray()
        {
            // A 3 × 3 white square in the middle of a 5 × 5 black image.
            byte[,,] block = new byte[5, 5, 3];
            for (int y = 1; y <= 3; y++)
            {
                for (int x = 1; x <= 3; x++)
                {
                    block[y, x, 0] = block[y, x, 1] = block[y, x, 2] = 255;
                }
            }
            byte[,,] eroded = filters.Erode( block );
            // Erode returns the array it was given, changed in place, so a caller that needs the
            // original must copy it first, for example with CopyImage.
            Assert.Same( block, eroded );
            Assert.Equal( 255, eroded[2, 2, 0] );
            Assert.Equal( 0, eroded[1, 2, 1] );
            // Only the centre survives erosion, while edge (1, 2) and corner (3, 3) of the square
            // turn black.
            Assert.Equal( 0, eroded[3, 3, 2] );

            byte[,,] dot = new byte[5, 5, 3];
            dot[2, 2, 0] = dot[2, 2, 1] = dot[2, 2, 2] = 255;
            byte[,,] dilated = filters.Dilate( dot );
            Assert.Same( dot, dilated );
            Assert.Equal( 255, dilated[1, 1, 0] );
            // A lone dot grows to cover its whole 3 × 3 neighbourhood, diagonals included, while
            // (0, 2), two rows away, stays black.
            Assert.Equal( 255, dilated[3, 3, 2] );
            Assert.Equal( 0, dilated[0, 2, 1] );
        }
    }
}
