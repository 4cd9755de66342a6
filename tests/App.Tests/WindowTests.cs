/*
 * Drives MainForm the way a user would: it opens a generated png, applies filters by list index
 * and number text, saves to bmp and reads the pixels back. It also round-trips a file through
 * EncryptFile and DecryptFile. xUnit builds a new instance per test, so each test gets a fresh
 * window and temp folder, and Dispose removes both. SaveAndRead is the common probe, so filter
 * results are compared as they come back from a saved file. CloseBoxDuring catches error paths,
 * which show a modal MessageBox.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using App.Imaging;
using App.Licensing;
using Xunit;

// The window and MessageBox run on one X display: no two tests at once.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace App.Tests
{
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// The random name under the temp path gives each test instance its own folder, so the
        /// fixed file names used below never collide.
        /// </summary>
        private readonly string folder = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
        private readonly MainForm window = new MainForm();

        public WindowTests()
        {
            Directory.CreateDirectory( folder );
        }

        public void Dispose()
        {
            window.Dispose();
            // The recursive delete also removes the png, the bmp and any encrypted or decrypted
            // files written during the test.
            Directory.Delete( folder, true );
        }

        // A 4x4 png whose pixel (x, y) is R = 10x + 60y, G = 5x, B = 200 - 40y.
        private string WriteImage()
        {
            string path = Path.Combine( folder, "in.png" );
            using (Bitmap bitmap = new Bitmap( 4, 4 ))
            {
                for (int y = 0; y < 4; y++)
                {
                    for (int x = 0; x < 4; x++)
                    {
                        // Every channel stays within 0 to 255, so FromArgb accepts every pixel. R
                        // peaks at 30 + 180 = 210 at (3, 3), and B falls to 200 - 120 = 80 on the
                        // last row.
                        bitmap.SetPixel( x, y, Color.FromArgb( 10 * x + 60 * y, 5 * x, 200 - 40 * y ) );
                    }
                }
                bitmap.Save( path );
            }
            return path;
        }

        private byte[,,] SaveAndRead()
        {
            string path = Path.Combine( folder, "out.bmp" );
            // Each call overwrites the same out.bmp, so two calls in one test give two snapshots
            // of the current image.
            window.SaveImage( path );
            using (Bitmap bitmap = new Bitmap( path ))
            {
                byte[,,] pixels = new byte[bitmap.Height, bitmap.Width, 3];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        Color color = bitmap.GetPixel( x, y );
                        // Channels are stored as B, G, R, so index 0 is blue and index 2 is red.
                        // The first two indexes are row, then column.
                        pixels[y, x, 0] = color.B;
                        pixels[y, x, 1] = color.G;
                        pixels[y, x, 2] = color.R;
                    }
                }
                return pixels;
            }
        }

        [Fact]
        public void OpenApplySaveChainsFiltersAndWritesTheResult()
        {
            window.OpenImage( WriteImage() );
            window.ApplyFilter( 0, "2" );   // 画像縮小: the last pixel of each 2x2 block wins
            window.ApplyFilter( 8, "170" ); // 二値化 on the 2x2 result

            byte[,,] saved = SaveAndRead();
            Assert.Equal( 2, saved.GetLength( 0 ) );
            Assert.Equal( 2, saved.GetLength( 1 ) );
            // Kept: source (1, 1) R 70 G 5 B 160, black; source (3, 3) R 210 G 15 B 80, white.
            Assert.Equal( 0, saved[0, 0, 2] );
            // With SaveAndRead's layout, this checks the red channel of the black pixel and the
            // blue channel of the white one.
            Assert.Equal( 255, saved[1, 1, 0] );
        }

        /// <summary>
        /// Pairs each list index with the number text typed into the window and the ImageFilters
        /// call that text should amount to. Filters without a parameter get an empty string.
        /// </summary>
        public static TheoryData<int, string, Func<ImageFilters, byte[,,], byte[,,]>> Filters()
        {
            return new TheoryData<int, string, Func<ImageFilters, byte[,,], byte[,,]>>
            {
                { 0, "3", (f, i) => f.Downscale( i, 3 ) },
                { 1, "2", (f, i) => f.AutoContrast( i, 2 ) },
                { 2, "3", (f, i) => f.AdjustHsv( i, 3 ) },
                { 3, "", (f, i) => f.Blur3x3( i ) },
                { 4, "1", (f, i) => f.BoxBlur( i, 1 ) },
                { 5, "1", (f, i) => f.IntegralBlur( i, 1 ) },
                { 6, "", (f, i) => f.ToGrayscale( i ) },
                { 7, "", (f, i) => f.ApplySepia( i ) },
                { 8, "100", (f, i) => f.Threshold( i, 100 ) },
                { 9, "", (f, i) => f.Erode( i ) },
                { 10, "", (f, i) => f.Dilate( i ) },
            };
        }

        [Theory]
        [MemberData( nameof( Filters ) )]
        public void EachListedFilterRunsTheMethodItNames(int index, string number, Func<ImageFilters, byte[,,], byte[,,]> filter)
        {
            string path = WriteImage();
            window.OpenImage( path );
            // The baseline is the image as read back from a save, so both sides of the comparison
            // pass through the same bmp encoding.
            byte[,,] opened = SaveAndRead();

            window.ApplyFilter( index, number );

            Assert.Equal( filter( new ImageFilters(), opened ), SaveAndRead() );
        }

        [Fact]
        public void ApplyShowsTheElapsedTime()
        {
            window.OpenImage( WriteImage() );
            window.ApplyFilter( 3, "" );

            // Nested controls are searched too. Indexing [0] throws if no control named labelTime
            // exists.
            Label label = (Label)window.Controls.Find( "labelTime", true )[0];
            // Minutes must be 0, seconds 0 to 59, and milliseconds one to three digits.
            Assert.Matches( @"^処理時間 0分[0-5]?\d秒\d{1,3}ミリ秒$", label.Text );
        }

        // Runs step and closes the first MessageBox it shows; true if one was shown.
        private bool CloseBoxDuring(Action step)
        {
            bool boxShown = false;
            // A Windows Forms timer ticks through the thread's message loop, so it can only fire
            // while step is pumping messages, as a modal MessageBox does. If step returns without
            // showing one, the tick never runs and false comes back.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Any open form other than the main window is taken to be the box.
                    if (form != window)
                    {
                        boxShown = true;
                        form.Close();
                        // Only the first box is closed, so a second box from the same step would
                        // stay open.
                        closer.Stop();
                        return;
                    }
                }
            };
            closer.Start();
            step();
            closer.Dispose();
            return boxShown;
        }

        [Fact]
        public void ANumberOutOfRangeLeavesTheImageAsItWas()
        {
            window.OpenImage( WriteImage() );
            byte[,,] before = SaveAndRead();

            // 4 is one past the accepted range, so the window must show a box and keep the opened
            // pixels.
            Assert.True( CloseBoxDuring( () => window.ApplyFilter( 1, "4" ) ) );   // コントラスト自動調整 takes 1 to 3
            Assert.Equal( before, SaveAndRead() );
        }

        [Fact]
        public void ApplyAndSaveDoNothingWithoutAnImage()
        {
            string path = Path.Combine( folder, "none.png" );
            // With nothing opened, neither call may throw, and the save must not create the file.
            window.ApplyFilter( 0, "2" );
            window.SaveImage( path );
            Assert.False( File.Exists( path ) );
        }

        [Fact]
        public void EncryptsAFileAndDecryptsItBack()
        {
            string path = Path.Combine( folder, "note.txt" );
            byte[] content = System.Text.Encoding.UTF8.GetBytes( "画像処理の記録 123" );
            File.WriteAllBytes( path, content );

            string encrypted = window.EncryptFile( path, "秘密", ".des" );
            // The output keeps the folder and base name and swaps in the given extension.
            Assert.Equal( Path.Combine( folder, "note.des" ), encrypted );
            Assert.NotEqual( content, File.ReadAllBytes( encrypted ) );

            string decrypted = window.DecryptFile( encrypted, "秘密", ".back" );
            Assert.Equal( Path.Combine( folder, "note.back" ), decrypted );
            Assert.Equal( content, File.ReadAllBytes( decrypted ) );
        }

        [Fact]
        public void DecryptingOntoTheEncryptedFileItselfWritesNothing()
        {
            string path = Path.Combine( folder, "note.txt" );
            File.WriteAllText( path, "画像処理の記録" );
            string encrypted = window.EncryptFile( path, "秘密", ".des" );
            byte[] before = File.ReadAllBytes( encrypted );

            string decrypted = null;
            // The target path equals the source because the extension is unchanged. The window
            // must show a box, return null and leave the ciphertext as it was.
            Assert.True( CloseBoxDuring( () => decrypted = window.DecryptFile( encrypted, "秘密", ".des" ) ) );
            Assert.Null( decrypted );
            Assert.Equal( before, File.ReadAllBytes( encrypted ) );
        }
    }
}
