/*
 * Pixel filters for images held as byte[height, width, 3] arrays, indexed by row, column and
 * channel, with channel 0 blue, 1 green and 2 red. Most methods first check for a non-null array
 * with nonzero height and width and exactly three channels. If that check fails they show a
 * message box and return null; otherwise they build and return a new array and leave the input
 * untouched. Erode and Dilate instead change the array they are given, reading from a snapshot
 * made by CopyImage. The class keeps no state, so calls can run in any order and be chained, each
 * taking the previous result as input.
 */
using System;
using System.Windows.Forms;

namespace App.Imaging
{
    public class ImageFilters
    {
        // 画像をコピーする
        public byte[,,] CopyImage(byte[,,] image)
        {
            // Returns a new array holding the same B, G, R bytes, so a caller can change one copy
            // without touching the other. A null array, an empty dimension or a channel count
            // other than three shows a message box and returns null instead. Erode and Dilate
            // depend on this method for the snapshot they read from.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    // 画像を配列に移す
                    byte[,,] result = new byte[height, width, 3];

                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            result[y, x, 0] = image[y, x, 0]; // B
                            result[y, x, 1] = image[y, x, 1]; // G
                            result[y, x, 2] = image[y, x, 2]; // R
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // 画像縮小
        public byte[,,] Downscale(byte[,,] image, int scale)
        {
            // Shrinks by the integer factor scale, which must be positive because it is a divisor.
            // Source pixel (y, x) goes to (y / scale, x / scale) with no averaging. Each output
            // cell therefore ends up holding the last source pixel that maps to it in row-major
            // order, the bottom-right pixel of its scale-by-scale block.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    // 倍率が整数でない場合は，+1ピクセル拡大する (計算時要素数オーバ防止)
                    int extraHeight = 0;
                    int extraWidth = 0;

                    // Adds one row when height does not divide evenly, so the partial last block
                    // has a cell. For height 10 and scale 3, 10 / 3 is 3 but 3.33 > 3, so
                    // newHeight is 4 and source row 9 lands in row 3.
                    if ((float)height / scale > height / scale)
                    {
                        extraHeight = 1;
                    }
                    int newHeight = height / scale + extraHeight;           // 新しく画像の高さ

                    // Rounds width up the same way; without the extra column, x / scale for the
                    // last source columns would index past the end of result.
                    if ((float)width / scale > width / scale)
                    {
                        extraWidth = 1;
                    }
                    int newWidth = width / scale + extraWidth;       // 新しく画像の幅

                    byte[,,] result = new byte[newHeight, newWidth, 3];
                    // Loops over the source rather than the result, so every output cell receives
                    // at least one source pixel.
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            // 倍率の逆数を掛けて小さく保存
                            result[y / scale, x / scale, 0] = image[y, x, 0]; // B
                            result[y / scale, x / scale, 1] = image[y, x, 1]; // G
                            result[y / scale, x / scale, 2] = image[y, x, 2]; // R
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // コントラスト自動調整
        public byte[,,] AutoContrast(byte[,,] image, int level)
        {
            // Stretches each channel on its own. It finds a low cut where the darkest 0.5% of
            // pixels end and a high cut where the brightest 5% begin. Pixels from lowerOut up to
            // 255 are then mapped linearly so that lowCut goes to lowerOut and highCut goes to
            // 255, and results are clipped to 0..255.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    // 画像を配列に移す
                    byte[,,] result = new byte[height, width, 3];
                    // Each pass of this loop handles one channel from start to finish: histogram,
                    // then cut points, then remapping.
                    for (int c = 0; c < channels; c++)
                    {
                        int totalPixels = height * width;                  // 全ピクセル
                        int[] histogram = new int[256];        // パレットアクセス用・出現回数格納
                        int cumulative = 0;
                        int v;
                        for (v = 0; v < 256; v++)
                        {
                            histogram[v] = 0;     // 出現回数を0に初期化
                        }
                        int y, x;
                        for (y = 0; y < height; y++)
                        {
                            for (x = 0; x < width; x++)
                            {
                                // The byte value is its own index, so every value from 0 to 255
                                // has a slot.
                                histogram[image[y, x, c]]++;  // 出現回数を数える
                            }
                        }

                        // 出力の下限値 (強度 1〜3)
                        if (level > 3)
                        {
                            level = 3;
                        }
                        // Levels 1, 2 and 3 give lowerOut 40, 20 and 0, and level 0 gives 60. Only
                        // the upper bound is capped, so a negative level gives more than 60. The
                        // cap writes back into level, so it also holds for the later channels.
                        int lowerOut = 60 - level * 20;
                        // 出力の上限値
                        int upperOut = 255;

                        // (出現回数0.5%切り上げ/全体に対する割合) < 0.005 の画素値を求める
                        int lowCut = 0;         // 画素値格納変数
                        // Walks up from value 0, adding counts; the first value at which the
                        // running total passes 0.5% of all pixels becomes lowCut. For 10000
                        // pixels, that is the first value with more than 50 pixels at or below it.
                        cumulative = 0;
                        int lowIndex;
                        for (lowIndex = 0; lowIndex < 256; lowIndex++)
                        {
                            cumulative += histogram[lowIndex];
                            if (cumulative * 100d / totalPixels > 0.50)
                            {
                                lowCut = lowIndex;    // 初めてならば格納
                                // Setting the index to 256 ends the loop after this pass, so
                                // lowCut keeps the first match.
                                lowIndex = 256;   // ループ終了
                            }
                        }

                        // (出現回数5%切り上げ/全体に対する割合) < 0.05 の画素値を求める
                        int highCut = 0;
                        cumulative = 0;
                        // Walks down from 255 the same way; the first value with more than 5% of
                        // pixels at or above it becomes highCut. If no value from 255 down to 1
                        // gets there, highCut stays 0. In that case at least 95% of pixels are 0,
                        // so lowCut is 0 too and the equal-cut branch leaves the channel
                        // unchanged.
                        for (int highIndex = 255; highIndex > 0; highIndex--)
                        {
                            cumulative += histogram[highIndex];        // 累計画素値を算出
                            if (cumulative * 100d / totalPixels > 5.0) //nが全体の5%を超えたら
                            {
                                highCut = highIndex;        // 臨界値に累計画素値・格納
                                highIndex = 0;         // ループ終了
                            }
                        }

                        for (int row = 0; row < height; row++)
                        {
                            for (int col = 0; col < width; col++)
                            {
                                int pixel = image[row, col, c];
                                // Pixels below lowerOut keep their value, and so does a channel of one
                                // value (lowCut equals highCut), which has no range to stretch;
                                // upperOut is 255, so the second branch can never be taken for a byte.
                                if (lowerOut > pixel || highCut == lowCut)            // 指定値よりも小さいなら
                                {
                                    result[row, col, c] = (byte)pixel;    // 変更しない
                                }
                                else if (upperOut < pixel)       // 明度がそれらより大きければ
                                {
                                    result[row, col, c] = (byte)pixel;    // 変更しない
                                }
                                else
                                {
                                    // コントラスト強調
                                    int stretched = (int)((double)(upperOut - lowerOut) / (highCut - lowCut) * (pixel - lowCut) + lowerOut);
                                    // Pixels between lowerOut and lowCut map below lowerOut and
                                    // can go negative, and pixels above highCut pass 255; both are
                                    // clipped here. Example at level 1 (lowerOut 40) with lowCut
                                    // 30 and highCut 200: pixel 100 gives 215 / 170 * 70 + 40 =
                                    // 128.5, stored as 128. Pixel 220 gives 280.3, which is
                                    // clipped to 255.
                                    if (stretched > 255)
                                    {
                                        stretched = 255; // 明度最高にする
                                    }
                                    else if (stretched < 0)
                                    {
                                        stretched = 0;           // 明度最低にする
                                    }

                                    result[row, col, c] = (byte)stretched;
                                }
                            }
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // RGB彩度強調
        public byte[,,] AdjustHsv(byte[,,] image, int level)
        {
            // Converts each pixel to hue, saturation and value, then raises saturation by 0.05,
            // 0.1 or 0.2 for level 1, 2 or 3; other levels add nothing. It caps saturation at 0.99
            // and converts back with the six-sector HSV formula. Value is the largest channel and
            // is kept, so the brightest channel stays the same apart from truncation to a byte.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    // 画像を配列に移す
                    byte[,,] result = new byte[height, width, 3];
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            double r = image[y, x, 2];     // R値
                            double g = image[y, x, 1];     // G値
                            double b = image[y, x, 0];     // B値

                            // 最大値案
                            double max;
                            // Ties go to r, then g, with the same conditions the hue branches use
                            // below, so the hue formula always pairs with the channel chosen as
                            // max.
                            if (r >= g && r >= b)
                            {
                                max = r;
                            }
                            else if (g >= r && g >= b)
                            {
                                max = g;
                            }
                            else
                            {
                                max = b;
                            }
                            // 最小値案
                            double min;
                            if (r <= g && r <= b)
                            {
                                min = r;
                            }
                            else if (g <= r && g <= b)
                            {
                                min = g;
                            }
                            else
                            {
                                min = b;
                            }

                            // 色相を計算
                            double hue;
                            // Hue comes out from 0 up to below 360. When r is max it lies between
                            // -60 and 60, before negatives are wrapped. When g is max it lies
                            // between 60 and 180, and when b is max between 180 and 300. For a
                            // gray pixel max equals min and the double division gives NaN rather
                            // than throwing.
                            if (r >= g && r >= b)
                            {
                                hue = 60 * (g - b) / (max - min) + 0;
                            }
                            else if (g >= r && g >= b)
                            {
                                hue = 60 * (b - r) / (max - min) + 120;
                            }

                            else
                            {
                                hue = 60 * (r - g) / (max - min) + 240;
                            }
                            // 負の色相 (Rが最大でBがGより大きい) は 300〜360 に戻す
                            if (hue < 0)
                            {
                                hue += 360;
                            }

                            // 彩度を計算(原色上のパーセンテージ)
                            double saturation = (max - min) / max;
                            double value = max;      // 高いほうの色(画素値)

                            // パーセンテージを上げる
                            if (level == 1)
                            {
                                saturation += 0.05;
                            }

                            if (level == 2)
                            {
                                saturation += 0.1;
                            }

                            if (level == 3)
                            {
                                saturation += 0.2;
                            }

                            // The cap keeps p = value * (1 - saturation) at no less than 1% of
                            // value.
                            if (saturation > 0.99)
                            {
                                saturation = 0.99;
                            }     // 高すぎるとおかしくなる

                            // Saturation is exactly 0 only for a non-black gray pixel when level
                            // is outside 1 to 3; all three channels then take value.
                            if (saturation == 0) //彩度が0の場合は明度をそのままRGBに代入
                            {
                                r = value;
                                g = value;
                                b = value;
                            }
                            else
                            {
                                // 色相を60で割った商
                                int sector = (int)Math.Floor(hue / 60);
                                // Fraction is the position inside the 60-degree sector. Example: r
                                // 200, g 100, b 50 at level 2 gives hue 20, saturation 0.85,
                                // sector 0 and fraction 1/3. So p = 30 and t = 200 * (1 - 0.85 *
                                // 2/3) = 86.7, which gives r 200, g 86, b 30.
                                double fraction = hue / 60 - sector;

                                // p is the lowest channel, q the one falling and t the one rising
                                // across the sector. All three are scaled from value, so none
                                // exceeds it.
                                double p = value * (1 - saturation);
                                double q = value * (1 - saturation * fraction);
                                double t = value * (1 - saturation * (1 - fraction));

                                if (p > 255)
                                {
                                    p = 255;
                                }
                                if (p < 0)
                                {
                                    p = 0;
                                }
                                if (q > 255)
                                {
                                    q = 255;
                                }
                                if (q < 0)
                                {
                                    q = 0;
                                }
                                if (t > 255)
                                {
                                    t = 255;
                                }
                                if (t < 0)
                                {
                                    t = 0;
                                }
                                // RGB に戻す
                                if (sector == 0)
                                {
                                    r = value;
                                    g = t;
                                    b = p;
                                }

                                if (sector == 1)
                                {
                                    r = q;
                                    g = value;
                                    b = p;
                                }

                                if (sector == 2)
                                {
                                    r = p;
                                    g = value;
                                    b = t;
                                }

                                if (sector == 3)
                                {
                                    r = p;
                                    g = q;
                                    b = value;
                                }

                                if (sector == 4)
                                {
                                    r = t;
                                    g = p;
                                    b = value;
                                }

                                if (sector == 5)
                                {
                                    r = value;
                                    g = p;
                                    b = q;
                                }

                            }
                            // The byte cast drops the fraction, so 86.7 is stored as 86.
                            result[y, x, 2] = (byte)r;
                            result[y, x, 1] = (byte)g;
                            result[y, x, 0] = (byte)b;
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // 平滑化・・近傍ピクセルの平均値
        public byte[,,] Blur3x3(byte[,,] image)
        {
            // Replaces each inner pixel, per channel, with the truncated mean of its 3x3
            // neighborhood. Nine bytes sum to at most 2295, so int arithmetic holds them and the
            // mean fits a byte. Pixels on the outer rows and columns lack a full neighborhood and
            // are copied unchanged. Reads come only from image, so earlier results never feed
            // later averages.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    byte[,,] result = new byte[height, width, 3];  // 画像を配列に移す
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            for (int c = 0; c < channels; c++)
                            {
                                if (y > 0 && y < height - 1 && x > 0 && x < width - 1)
                                {
                                    result[y, x, c] = (byte)((image[y + 1, x + 1, c] +
                                                        image[y + 1, x, c] +
                                                        image[y + 1, x - 1, c] +
                                                        image[y, x + 1, c] +
                                                        image[y, x, c] +
                                                        image[y, x - 1, c] +
                                                        image[y - 1, x + 1, c] +
                                                        image[y - 1, x, c] +
                                                        image[y - 1, x - 1, c]) / 9);
                                }
                                else // はみ出る時
                                {
                                    result[y, x, c] = image[y, x, c];
                                }
                            }
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // 除去フィルタ
        public byte[,,] BoxBlur(byte[,,] image, int radius)
        {
            // Averages a square window of side 2 * radius + 1 around each pixel: radius 1 averages
            // 9 values, radius 2 averages 25, and radius 0 copies the pixel. The loops start and
            // stop radius pixels from each edge. That border band is never written and keeps the
            // zeros from allocation, a black frame radius pixels wide. A radius of at least half
            // the height or width leaves the whole result black.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    byte[,,] result = new byte[height, width, 3];  // 画像を配列に移す
                    for (int y = radius; y < height - radius; y++)
                    {
                        for (int x = radius; x < width - radius; x++)
                        {
                            for (int c = 0; c < channels; c++)
                            {
                                int sum = 0;   // 画素値
                                int count = 0;
                                for (int dy = -radius; dy <= radius; dy++)
                                {
                                    for (int dx = -radius; dx <= radius; dx++)
                                    {
                                        sum += image[y + dy, x + dx, c];
                                        count++;
                                    }
                                }
                                // Integer division truncates, so a sum of 1000 over 9 values
                                // stores 111.
                                result[y, x, c] = (byte)(sum / count);
                            }
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }
        // 高速化平滑化フィルタ
        public byte[,,] IntegralBlur(byte[,,] image, int radius)
        {
            // Builds a summed-area table per channel, then reads each window sum from four table
            // entries, so the work per pixel does not grow with radius. Pixels too close to the
            // edge, and every pixel when radius is 0 or less, are copied from image unchanged.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {

                    // Once built, integral[y, x, c] holds the sum of channel c over rows 0..y and
                    // columns 0..x.
                    int[,,] integral = new int[height, width, 3];
                    // 累積和を格納するint[,,]配列
                    int c, row, y, x, y2, x2;


                    for (c = 0; c < channels; c++)
                    {

                        // 計算を行ない、配列int[i,j]に格納
                        for (row = 0; row < height; row++)
                        {
                            // Column 0 seeds each row's running sum, since the row pass below
                            // starts at x = 1.
                            integral[row, 0, c] = image[row, 0, c];
                        }

                        // Row pass: running sums along each row, so a row 10, 20, 30 becomes 10,
                        // 30, 60.
                        for (y = 0; y < height; y++)
                        {
                            for (x = 1; x < width; x++)
                            {
                                integral[y, x, c] = image[y, x, c] +
                                             integral[y, x - 1, c];
                            }
                        }

                        // Column pass: adds the finished entry above, turning row sums into
                        // rectangle sums. It starts at row 1 because row 0 has nothing above it,
                        // and it has to follow the row pass.
                        for (y2 = 1; y2 < height; y2++)
                        {
                            for (x2 = 0; x2 < width; x2++)
                            {
                                integral[y2, x2, c] = integral[y2, x2, c] +
                                              integral[y2 - 1, x2, c];
                            }
                        }
                        // 緑、赤、青の画像が完成
                    }

                    byte[,,] result = new byte[height, width, 3];
                    // 結果格納用

                    // 計算を行って、格納ー－－－－－－－－－－－－－－－－－
                    // X座標+－ｎ　Y座標+－kの場合の積分値の前処理－－－－
                    for (int py = 0; py < height; py++)
                    {
                        for (int px = 0; px < width; px++)
                        {
                            // The guard keeps top and left at 1 or more, and bottom and right
                            // below height and width, so every table read is in range. Radius 0 is
                            // excluded because it would make area 0.
                            for (int pc = 0; pc < channels; pc++)
                            {
                                // 端のピクセルは
                                // はみ出るので元画像を参照する
                                // 半径0ではぼかさず元画像を参照する
                                if (0 < radius && py > radius && py < height - radius &&
                                    px > radius && px < width - radius)
                                {

                                    // 被参照ピクセルは
                                    // XとYを+ｎ，−ｎした場所2箇所
                                    int bottom = py + radius;
                                    // The four reads bound the window: removing everything up to
                                    // row top and up to column left leaves rows top + 1 to bottom
                                    // and columns left + 1 to right. That is a square of side 2 *
                                    // radius, one pixel down and right of centered. For radius 1
                                    // at (5, 5) it covers rows 5 to 6 and columns 5 to 6.
                                    int right = px + radius;
                                    int top = py - radius;
                                    int left = px - radius;


                                    // 積分計算
                                    int sum = integral[bottom, right, pc]
                                             - integral[top, right, pc]
                                             - integral[bottom, left, pc]
                                             + integral[top, left, pc];

                                    // 平均計算（2nの2乗）
                                    int area = (radius * 2) * (radius * 2);
                                    // Area matches the 2 * radius square that the four reads
                                    // cover, so the quotient is a true mean and fits a byte;
                                    // radius 2 divides by 16.
                                    result[py, px, pc] = (byte)(sum / area);
                                }
                                else
                                {
                                    result[py, px, pc] = image[py, px, pc];
                                }
                            }
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // モノクロ化（輝度値）・・たった一回
        public byte[,,] ToGrayscale(byte[,,] image)
        {
            // Writes the weighted luminance 0.3 R + 0.59 G + 0.11 B, truncated, into all three
            // channels, so the result keeps the 3-channel layout. Example: R 200, G 100, B 50
            // gives 60 + 59 + 5.5 = 124.5, stored as 124.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    byte[,,] result = new byte[height, width, 3];  // 画像を配列に移す
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            byte luminance = (byte)(image[y, x, 2] * 0.3 +    // R
                                             image[y, x, 1] * 0.59 +   // G
                                             image[y, x, 0] * 0.11);   // B

                            result[y, x, 2] = luminance;
                            result[y, x, 1] = luminance;
                            result[y, x, 0] = luminance;
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // セピア化（薄い黄色のモノクロ）
        public byte[,,] ApplySepia(byte[,,] image)
        {
            // Computes the same luminance as ToGrayscale, then scales it to ceilings of 240 for R,
            // 200 for G and 145 for B. The brightest possible output is therefore (240, 200, 145).
            // Example: luminance 124 gives R 116, G 97, B 70.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    byte[,,] result = new byte[height, width, 3];  // 画像を配列に移す
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            byte luminance = (byte)(image[y, x, 2] * 0.3 +    // R
                                             image[y, x, 1] * 0.59 +   // G
                                             image[y, x, 0] * 0.11);   // B

                            result[y, x, 2] = (byte)(luminance / 255.0 * 240);
                            result[y, x, 1] = (byte)(luminance / 255.0 * 200);
                            result[y, x, 0] = (byte)(luminance / 255.0 * 145); // Bは0にしないでもっと小さく
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // 二値化（明暗）
        public byte[,,] Threshold(byte[,,] image, int threshold)
        {
            // A pixel turns white in all channels when any one channel is strictly greater than
            // threshold; otherwise it turns black. With threshold 128, (R 100, G 130, B 50) turns
            // white because of G alone. A threshold of 255 or more makes every pixel black, and a
            // negative one makes every pixel white.
            if (image != null)
            {
                int height = image.GetLength( 0 );   // 画像の高さを取得

                int width = image.GetLength( 1 );   // 画像の幅を取得

                int channels = image.GetLength( 2 );   // 画像のピクセルサイズ

                if (0 < height && 0 < width && channels == 3)
                {
                    byte[,,] result = new byte[height, width, 3];    // 画像を配列に移す
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            if ((image[y, x, 2] > threshold) ||    // R
                                 (image[y, x, 1] > threshold) ||   // G
                                 (image[y, x, 0] > threshold))     // B
                            {
                                result[y, x, 2] = 255;  // 大きいとき明
                                result[y, x, 1] = 255;
                                result[y, x, 0] = 255;
                            }
                            else
                            {
                                result[y, x, 2] = 0;    // 小さいとき暗
                                result[y, x, 1] = 0;
                                result[y, x, 0] = 0;
                            }
                        }
                    }
                    return result;
                }
                else
                {// エラー
                    MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                    return null;
                }
            }
            else
            {// エラー
                MessageBox.Show( "画像配列が正しく用意されていません．エラーです．" );
                return null;
            }
        }

        // 収縮（白い部分を減らす）
        public byte[,,] Erode(byte[,,] image)
        {
            // Works in place: it writes into the passed array and returns that same reference, so
            // a caller that needs the original must copy it first.
            int height = image.GetLength( 0 ); // 画像の高さを取得

            int width = image.GetLength( 1 ); // 画像の幅を取得

            int channels = image.GetLength( 2 ); // 画像のピクセルサイズ

            // The copy is needed so every test reads the unmodified image while image is changed
            // in place.
            byte[,,] source = CopyImage( image );            // 画像を配列に移す

            // Only inner pixels are tested, which keeps every neighbor index in range; the outer
            // rows and columns keep their values.
            for (int y = 1; y < height - 1; y++)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    for (int c = 0; c < channels; c++)     // 0:なし 255：あり
                    {
                        // 前画像に対して
                        // 現画像に１以上なら，
                        // ８近傍に一つでも画素値が0があれば黒
                        if (source[y, x, c] > 0)
                        {
                            // All eight tests write the same 0, so their order does not matter.
                            // Only an exact 0 counts, so in a non-binary image dark but nonzero
                            // neighbors do not erode a pixel. Because tests read source, a pixel
                            // cleared earlier in this pass does not clear its own neighbors.
                            if (source[y + 1, x + 1, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }

                            if (source[y + 1, x, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }

                            if (source[y + 1, x - 1, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }

                            if (source[y, x + 1, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }

                            if (source[y, x - 1, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }

                            if (source[y - 1, x + 1, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }

                            if (source[y - 1, x, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }

                            if (source[y - 1, x - 1, c] == 0)
                            {
                                image[y, x, c] = 0;
                            }
                        }
                    }
                }
            }
            return image;
        }

        // 膨張（白い部分を増やす）
        public byte[,,] Dilate(byte[,,] image)
        {
            // Also works in place and returns the passed array. Every nonzero inner pixel of the
            // snapshot copies its value onto its eight neighbors, which may lie on the border rows
            // and columns. A lone white pixel at (5, 5) becomes a 3x3 white block.
            int height = image.GetLength( 0 ); // 画像の高さを取得

            int width = image.GetLength( 1 ); // 画像の幅を取得

            int channels = image.GetLength( 2 ); // 画像のピクセルサイズ

            // The snapshot limits growth to one pixel per call; reading from image would let a
            // value just written spread again later in the same scan.
            byte[,,] source = CopyImage( image );            // 画像を配列に移す

            for (int y = 1; y < height - 1; y++)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    for (int c = 0; c < channels; c++)     // 0:なし 255：あり
                    {
                        // 前画像に対して
                        // 現画像が0以外なら，
                        // ８近傍をその画素値にする
                        if (source[y, x, c] != 0)
                        {
                            // When two nonzero pixels share a neighbor, the one later in row-major
                            // order writes last and its value stays. A nonzero pixel can itself be
                            // overwritten by a later nonzero neighbor.
                            image[y + 1, x + 1, c] = source[y, x, c];
                            image[y + 1, x, c] = source[y, x, c];
                            image[y + 1, x - 1, c] = source[y, x, c];
                            image[y, x + 1, c] = source[y, x, c];
                            image[y, x - 1, c] = source[y, x, c];
                            image[y - 1, x + 1, c] = source[y, x, c];
                            image[y - 1, x, c] = source[y, x, c];
                            image[y - 1, x - 1, c] = source[y, x, c];
                        }
                    }
                }
            }
            return image;
        }
    }
}
