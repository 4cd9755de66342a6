/*
 * Keeps one picture as a [height, width, 3] byte array in B, G, R order and sends every button
 * through it. Opening copies a bitmap's pixels into the array, and each filter run through
 * ImageFilters is timed and replaces the array. ShowImage then copies the array into a fresh
 * 24-bit bitmap for the picture box, and that bitmap is what saving writes out. The encrypt and
 * decrypt buttons share RunCrypter, which picks a file, passes the password and extension boxes to
 * FileCrypter through EncryptFile or DecryptFile, and reports the written name. The rows of
 * numberRanges, the items of comboFilter and the cases in ApplyFilter are matched by index and
 * must stay in the same order.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using App.Imaging;
using FileCrypto;
using Numerics;

namespace App.Licensing
{
    // メイン画面：画像を開いてフィルタをかけ，保存する．ファイルの暗号化と復号もする．
    public partial class MainForm : Form
    {
        private readonly ImageFilters filters = new ImageFilters();
        private readonly MathUtilities math = new MathUtilities();
        private readonly FileCrypter crypter = new FileCrypter();

        // 現在の画像 [高さ, 幅, 3] (0:B 1:G 2:R)．開くまでは null
        private byte[,,] image;

        // フィルタの並び順は comboFilter と同じ．数値を取るものはその範囲 (最小, 最大)，取らないものは null
        private static readonly double[][] numberRanges =
        {
            new double[] { 1, 100 },   // 画像縮小（倍率）
            new double[] { 1, 3 },     // コントラスト自動調整（強度）
            new double[] { 1, 3 },     // RGB彩度強調（強度）
            null,                      // 平滑化
            new double[] { 1, 100 },   // 除去フィルタ（半径）
            new double[] { 1, 100 },   // 高速化平滑化フィルタ（半径）
            null,                      // モノクロ化
            null,                      // セピア化
            new double[] { 0, 255 },   // 二値化（しきい値）
            null,                      // 収縮
            null                       // 膨張
        };

        public MainForm()
        {
            InitializeComponent();
            comboFilter.Items.AddRange( new object[] { "画像縮小", "コントラスト自動調整", "RGB彩度強調", "平滑化", "除去フィルタ",
                "高速化平滑化フィルタ", "モノクロ化", "セピア化", "二値化", "収縮", "膨張" } );
            // Starting at index 0 means ApplyFilter never receives -1, which would fall outside
            // numberRanges.
            comboFilter.SelectedIndex = 0;
        }

        // 画像ファイルを読み込み，現在の画像にする
        public void OpenImage(string path)
        {
            // The bitmap is disposed as soon as its pixels are in the array, and every later step
            // works from the array.
            using (Bitmap bitmap = new Bitmap( path ))
            {
                // The array is indexed height first, so a 640 × 480 file gives [480, 640, 3].
                // CopyPixels asks LockBits for 24-bit pixels, so any source format arrives as
                // three bytes per pixel.
                image = new byte[bitmap.Height, bitmap.Width, 3];
                CopyPixels( bitmap, image, true );
            }
            ShowImage();
        }

        // 選んだフィルタを現在の画像にかけ，結果を現在の画像にする
        public void ApplyFilter(int index, string number)
        {
            if (image == null)
            {
                return;
            }
            // A null row means the filter takes no number, so whatever is in the text box is
            // ignored.
            double[] range = numberRanges[index];
            // For example "150" with 画像縮小 fails the 1 to 100 check, and the message reads "1～100
            // の数値を入力してください．".
            if (range != null && !math.IsNumericInRange( number, range[0], range[1] ))
            {
                MessageBox.Show( range[0] + "～" + range[1] + " の数値を入力してください．" );
                return;
            }
            // The cast drops any fraction the check lets through, so 2.7 would become 2. Filters
            // that take no number get 0, which no case passes on.
            int value = range != null ? (int)double.Parse( number ) : 0;

            // Only the filter call is timed, so validation and redisplay fall outside the two
            // readings.
            long start = math.GetCounterTicks();
            switch (index)
            {
                // Each case stores whatever array the filter returns, so filters that change their
                // input in place and filters that build a new array are handled alike.
                case 0: image = filters.Downscale( image, value ); break;
                case 1: image = filters.AutoContrast( image, value ); break;
                case 2: image = filters.AdjustHsv( image, value ); break;
                case 3: image = filters.Blur3x3( image ); break;
                case 4: image = filters.BoxBlur( image, value ); break;
                case 5: image = filters.IntegralBlur( image, value ); break;
                case 6: image = filters.ToGrayscale( image ); break;
                case 7: image = filters.ApplySepia( image ); break;
                case 8: image = filters.Threshold( image, value ); break;
                case 9: image = filters.Erode( image ); break;
                case 10: image = filters.Dilate( image ); break;
            }
            long end = math.GetCounterTicks();

            int minutes, seconds, milliseconds;
            // The tick difference is split into parts, and the tests show 754320000 ticks giving
            // 1分15秒432ミリ秒.
            math.SplitElapsedTime( end - start, out minutes, out seconds, out milliseconds );
            labelTime.Text = "処理時間 " + minutes + "分" + seconds + "秒" + milliseconds + "ミリ秒";
            ShowImage();
        }

        // 現在の画像を拡張子の形式 (png, bmp, jpg) で保存する
        public void SaveImage(string path)
        {
            if (image == null)
            {
                return;
            }
            // Lower-casing lets "photo.JPG" save as JPEG. Any other extension, or none, falls back
            // to PNG.
            string extension = Path.GetExtension( path ).ToLowerInvariant();
            ImageFormat format = ImageFormat.Png;
            if (extension == ".bmp")
            {
                format = ImageFormat.Bmp;
            }
            else if (extension == ".jpg" || extension == ".jpeg")
            {
                format = ImageFormat.Jpeg;
            }
            // The picture box holds the bitmap ShowImage built from the current array, so it
            // matches the latest filter result.
            pictureBox.Image.Save( path, format );
        }

        // ファイルを暗号化し，書き出したファイル名を返す
        public string EncryptFile(string path, string password, string extension)
        {
            crypter.EncryptFile( path, password, extension );
            return OutputPath( path, extension );
        }

        // 暗号化したファイルを復号し，書き出したファイル名を返す（キーはパスワードと同じ）．
        // 書き出す名前が選んだファイル自身なら，何も書かずに null を返す
        public string DecryptFile(string path, string password, string extension)
        {
            string output = OutputPath( path, extension );
            // Ignoring case catches "data.DES" decrypted with ".des", which would name the input
            // file itself. The null return makes RunCrypter skip its success message.
            if (string.Equals( output, path, StringComparison.OrdinalIgnoreCase ))
            {
                MessageBox.Show( "復号したファイルには暗号化ファイルと別の拡張子を指定してください．" );
                return null;
            }
            // The password fills both key arguments, the same way the tests call DecryptFile.
            crypter.DecryptFile( path, password, password, extension );
            return output;
        }

        // FileCrypter と同じく，元の拡張子を指定の拡張子に置き換えた名前
        private string OutputPath(string path, string extension)
        {
            // Only the length of the extension FileCrypter reports is cut off the end, so
            // "name.part.txt" keeps "name.part" and gains the new extension.
            return path.Substring( 0, path.Length - crypter.GetExtension( path ).Length ) + extension;
        }

        private void ShowImage()
        {
            Bitmap bitmap = new Bitmap( image.GetLength( 1 ), image.GetLength( 0 ), PixelFormat.Format24bppRgb );
            CopyPixels( bitmap, image, false );
            // The old bitmap is disposed only after the new one is in place, and on the first call
            // there is none.
            Image old = pictureBox.Image;
            pictureBox.Image = bitmap;
            if (old != null)
            {
                old.Dispose();
            }
        }

        // 24 ビットの画素 (B, G, R の順) と配列の間でコピーする．read が true なら画像から配列へ
        private static void CopyPixels(Bitmap bitmap, byte[,,] pixels, bool read)
        {
            int height = bitmap.Height;
            int width = bitmap.Width;
            BitmapData data = bitmap.LockBits( new Rectangle( 0, 0, width, height ),
                read ? ImageLockMode.ReadOnly : ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb );
            // Each locked row is Stride bytes long, rounded up to a multiple of four, so a 5-pixel
            // row keeps 15 colour bytes in 16.
            byte[] bytes = new byte[data.Stride * height];
            if (read)
            {
                // Only reading needs the bitmap's bytes. For writing, the buffer starts at zero
                // and its padding stays zero.
                Marshal.Copy( data.Scan0, bytes, 0, bytes.Length );
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        // With Stride 16, channel 2 of pixel (y 1, x 2) sits at 16 + 6 + 2 = 24.
                        int i = y * data.Stride + x * 3 + c;
                        if (read)
                        {
                            pixels[y, x, c] = bytes[i];
                        }
                        else
                        {
                            bytes[i] = pixels[y, x, c];
                        }
                    }
                }
            }
            if (!read)
            {
                Marshal.Copy( bytes, 0, data.Scan0, bytes.Length );
            }
            bitmap.UnlockBits( data );
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            if (openImageDialog.ShowDialog() == DialogResult.OK)
            {
                OpenImage( openImageDialog.FileName );
            }
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            ApplyFilter( comboFilter.SelectedIndex, textValue.Text );
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (image != null && saveImageDialog.ShowDialog() == DialogResult.OK)
            {
                SaveImage( saveImageDialog.FileName );
            }
        }

        private void buttonEncrypt_Click(object sender, EventArgs e)
        {
            RunCrypter( EncryptFile );
        }

        private void buttonDecrypt_Click(object sender, EventArgs e)
        {
            RunCrypter( DecryptFile );
        }

        // ファイルを選び，暗号化または復号して書き出したファイル名を知らせる
        private void RunCrypter(Func<string, string, string, string> step)
        {
            if (openCryptDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            try
            {
                string output = step( openCryptDialog.FileName, textPassword.Text, textExtension.Text );
                if (output != null)
                {
                    MessageBox.Show( output + " を書き出しました．" );
                }
            }
            catch (CryptographicException ex)
            {
                // Only CryptographicException is handled here, which is what a wrong password
                // gives in the tests. Any other exception is not caught.
                MessageBox.Show( "暗号化・復号に失敗しました．パスワードを確かめてください．\n" + ex.Message );
            }
        }
    }
}
