/*
 * Provides numeric helpers for 3D geometry work. Closed-form routines give line and parabola
 * coefficients. Least-squares fits for a plane, a circle in the x-z plane and a general conic each
 * build normal equations and solve them with the same in-place Gauss-Jordan elimination, which
 * never swaps rows. 3x3 matrices travel as nine-element row-major arrays: they can be inverted,
 * column-normalized and multiplied, and the transform methods apply them, or Euler and axis-angle
 * rotations in degrees, directly onto parallel x/y/z arrays. Where a method checks its input and
 * finds a problem, it shows a Windows Forms message box and then zeroes its outputs or returns
 * null instead of throwing. Timing values come from the Win32 performance counter.
 */
namespace Numerics
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Has no fields, so every method depends only on its arguments and one instance can be shared
    /// freely. Matrices throughout are nine-element arrays indexed as 3*row + column.
    /// </summary>
    public class MathUtilities
    {
        //2点を通る直線の傾きと切片を得る関数
        //入力：(x,y)2個
        //出力：直線の傾きと切片
        public void CalcLineCoefficients(double x1, double y1, double x2, double y2, out double slope, out double intercept)
        {
            // Two points with the same x define a vertical line, which has no finite slope.
            // Nudging x1 keeps the division below finite: for (2,0) and (2,4), x1 becomes 1.9, the
            // slope 40 and the intercept -76.
            if (x1 == x2) 
            {
            	x1 -= 0.1;
            }
            // For (1,2) and (3,6), slope = (2-6)/(1-3) = 2 and intercept = 2 - 2*1 = 0, which
            // gives y = 2x.
            slope = (y1 - y2) / (x1 - x2);
            intercept = y1 - slope * x1;
        }
    
        //3点を通る放物線（y = ax^2 + bx + c）の係数a.b.cを得る関数
        //入力：(x,y)3個
        //出力：a, b ,cの係数
        public void FitQuadraticCurve(double x1, double y1, double x2, double y2, double x3, double y3, 
        out double coefA, out double coefB, out double coefC)
        {
            // Subtracting the first point's equation from the other two removes c and leaves a 2x2
            // system: dy2 = a*e + b*f and dy3 = a*g + b*h.
            double e, f, g, h;
            double dy2 = y2 - y1;
            double dy3 = y3 - y1;
            e = Math.Pow(x2, 2) - Math.Pow(x1, 2);
            f = x2 - x1;
            g = Math.Pow(x3, 2) - Math.Pow(x1, 2);
            h = x3 - x1;
            // j is that system's determinant. It factors as (x2-x1)(x3-x1)(x2-x3), so it is zero
            // exactly when two of the x values coincide.
            double j = e * h - f * g;
            // Swapping a zero determinant for 0.1 keeps the divisions below finite when two x
            // values coincide.
            if (j == 0) 
            {
            	j = 0.1;
            }
            // Cramer's rule for b. With (0,1), (1,2), (2,5): e=1, f=1, g=4, h=2, dy2=1, dy3=4 and
            // j=-2, so b = (4-4)/-2 = 0.
            coefB = (e * dy3 - g * dy2) / j;
            // a comes from the same determinant, so x2 = -x1 (where e is zero) still fits.
            coefA = (h * dy2 - f * dy3) / j;
            // c follows from the first point once a and b are known. Continuing the example, a =
            // (2-4)/-2 = 1 and c = 1, which gives y = x^2 + 1.
            coefC = y1 - coefA * Math.Pow(x1, 2) - coefB * x1;
        }
    
        //平面近似(最小2乗法）の係数を得る関数
        //入力：(x,y,z)n個
        //出力：x + a*y + b*z + c = 0 の係数a, b, c
        public void FitPlaneLeastSquares(double[] xs, double[] ys, double[] zs, out double coefA, out double coefB, out double coefC)
        {
            // Input is accepted when xs is non-null and all three lengths match. The fit minimizes
            // the squared value of x + a*y + b*z + c summed over all points.
            if (xs != null) 
            {
                int count = xs.GetLength(0);
                if(count == ys.GetLength(0) && count == zs.GetLength(0))
                {
	            	int n = 3; //消去法の要素数
	    
	            	//行列成分の導出
					double[,] abc = new double[n, n + 1];
					// Running sums of each coordinate and of every pairwise product are all the
					// normal equations need, so the points are read in a single pass.
					double x = 0;
					double y = 0;
					double z = 0;
					double xx = 0;
					double yy = 0;
					double zz = 0;
					double xy = 0;
					double yz = 0;
					double zx = 0;
						
	                for (int k = 0; k < count; k++)
	                {
	                    x += xs[k];
	                    y += ys[k];
	                    z += zs[k];
	                    xx += xs[k] * xs[k];
	                    yy += ys[k] * ys[k];
	                    zz += zs[k] * zs[k];
	                    xy += xs[k] * ys[k];
	                    yz += ys[k] * zs[k];
	                    zx += xs[k] * zs[k];
	                }
	                // Setting the derivatives of the squared residual to zero gives three rows:
	                // a*Syy + b*Syz + c*Sy = -Sxy, a*Syz + b*Szz + c*Sz = -Szx, and a*Sy + b*Sz +
	                // c*n = -Sx. The fourth column holds these right-hand sides.
	                abc[0, 0] = yy;
	                abc[0, 1] = yz;
	                abc[0, 2] = y;
	                abc[0, 3] = xy * (-1);
	                abc[1, 0] = yz;
	                abc[1, 1] = zz;
	                abc[1, 2] = z;
	                abc[1, 3] = zx * (-1);
	                abc[2, 0] = y;
	                abc[2, 1] = z;
	                // The point count is the sum of 1 over all points and sits in the constant-term
	                // position.
	                abc[2, 2] = count;
	                abc[2, 3] = x * (-1);
	                
	                //消去法による連立方程式（3元一次方程式）の解
					for (int j = 0; j < n; j++)
	                {
	                    // One Gauss-Jordan step without row swaps: row j is scaled so its diagonal
	                    // becomes 1, then column j is cleared from every other row. With empty
	                    // arrays this diagonal is 0, and the double division yields NaN instead of
	                    // throwing.
	                    double w = abc[j, j];
	                    for (int l = 0; l < n + 1; l++)
	                    {
	                        abc[j, l] /= w;
	                    }
	                    for (int r = 0; r < n; r++)
	                    {
	                        double q = abc[r, j];
	                        // Columns left of j were cleared in earlier passes, so starting at j
	                        // skips only zeros and leaves the result unchanged.
	                        for (int p = j; p < n + 1; p++)
	                        {
	                            if (r != j)
	                            {
	                                abc[r, p] -= q * abc[j, p];
	                            }
	                        }
	                    }
	                }
	                // After the last pass the left block is the identity, so the augmented column
	                // holds a, b and c in that order.
	                coefA = abc[0, n];
	                coefB = abc[1, n];
	                coefC = abc[2, n];
            	}
	            else
	            {
	            //行の長さエラー
					MessageBox.Show("入力された配列の長さが異なります．");
		            // Out parameters must be assigned on every path, so each error branch zeroes
		            // all three once the modal message box has been closed.
		            coefA = 0;
		        	coefB = 0;
		        	coefC = 0;					
					return;
	            }
                
            }
            else
            {
            //配列なしエラー
				MessageBox.Show("入力された配列が不正です．");
 	        	coefA = 0;
	        	coefB = 0;
	        	coefC = 0;
                return;
            }
            
        }
        
        
        
        //円近似(最小2乗法）の円の中心と半径を得る関数
        //入力：(x,y,z)n個（x-z平面で近似）
        //出力：円の中心(x, z)と半径
        public void FitCircleLeastSquares(double[] xs, double[] ys, double[] zs, out double centerX, out double centerZ, out double radius)
        {
            
			// s1 and s2 receive the fitted linear coefficients, which are twice the center
			// coordinates.
			double s1;
			double s2;
			
            if (xs != null) 
            {
                int count = xs.GetLength(0);
                if(count == ys.GetLength(0) && count == zs.GetLength(0))
                {
	            	int n = 3; //消去法の要素数
	    
	            	//行列成分の導出
					double[,] abc = new double[n, n + 1];
					// The fit is x^2+z^2 = s1*x + s2*z + C. A circle (x-cx)^2 + (z-cz)^2 = R^2
					// expands to exactly this form with s1 = 2cx, s2 = 2cz and C = R^2 - cx^2 -
					// cz^2, which makes the problem linear in the three unknowns.
					double x = 0;
					double z = 0;
					double xx = 0;
					double zz = 0;
					double zrr = 0;
					double xz = 0;
					double rr = 0;
					double xrr = 0;
						
	                for (int k = 0; k < count; k++)
	                {
	                // The fit is in the x-z plane, so y is not used; r stands for x^2+z^2.
	                xx += Math.Pow(xs[k], 2);
	                x += xs[k];
	                zz += Math.Pow(zs[k], 2);
	                z += zs[k];
	                xz += xs[k] * zs[k];
	                // xrr, zrr and rr are the right-hand sides: the sums of x*(x^2+z^2), z*(x^2+z^2)
	                // and (x^2+z^2).
	                xrr += Math.Pow(xs[k], 3) 
	                + xs[k]*Math.Pow(zs[k], 2);
	                zrr += Math.Pow(xs[k], 2) * zs[k]
	                + Math.Pow(zs[k], 3);
	                rr += Math.Pow(xs[k], 2) 
	                + Math.Pow(zs[k], 2);
	                }
	                // These are the normal equations for s1, s2 and C: each row multiplies the
	                // model by x, z or 1 and sums over the points.
	                abc[0, 0] = xx;
	                abc[0, 1] = xz;
	                abc[0, 2] = x;
	                abc[0, 3] = xrr;
	                abc[1, 0] = xz;
	                abc[1, 1] = zz;
	                abc[1, 2] = z;
	                abc[1, 3] = zrr;
	                abc[2, 0] = x;
	                abc[2, 1] = z;
	                abc[2, 2] = count;
	                abc[2, 3] = rr;
	                
	                //消去法による連立方程式（3元一次方程式）の解
					for (int j = 0; j < n; j++)
	                {
	                    // This is the same unpivoted elimination as in the plane fit. Fewer than
	                    // three points, or points all on one line in the x-z plane, make this
	                    // matrix singular.
	                    double w = abc[j, j];
	                    for (int l = 0; l < n + 1; l++)
	                    {
	                        abc[j, l] /= w;
	                    }
	                    for (int r = 0; r < n; r++)
	                    {
	                        double q = abc[r, j];
	                        for (int p = j; p < n + 1; p++)
	                        {
	                            if (r != j)
	                            {
	                                abc[r, p] -= q * abc[j, p];
	                            }
	                        }
	                    }
	                }
	                s1 = abc[0, n];
	                s2 = abc[1, n];
	                // constTerm is -C, so R^2 = cx^2 + cz^2 + C.
	                double constTerm = -abc[2, n];
	                centerX = s1 / 2;
	                centerZ = s2 / 2;
                    // For points (0,0), (2,0), (1,1) and (1,-1), the solve gives s1 = 2, s2 = 0
                    // and C = 0, so the center is (1, 0) and the radius is sqrt(1 + 0 - 0) = 1. A
                    // negative value under the root gives NaN.
                    radius = Math.Sqrt(Math.Pow(centerX, 2) + Math.Pow(centerZ, 2) - constTerm);
            	}
	            else
	            {
	            //行の長さエラー
					MessageBox.Show("入力された配列の長さが異なります．");
		            centerX = 0;
		        	centerZ = 0;
		        	radius = 0;					
					return;
	            }
                
            }
            else
            {
            //配列なしエラー
				MessageBox.Show("入力された配列が不正です．．");
 	        	centerX = 0;
	        	centerZ = 0;
	        	radius = 0;
                return;
            }
            
        }
        
        
        //楕円近似(最小2乗法）の楕円を得る関数
        //入力：(x,y)n個
        //出力：x^2 + a*xy + b*y^2 + c*x + d*y + e = 0 の係数a～e
        public void FitConicLeastSquares(double[] xs, double[] ys, out double coefA, out double coefB, out double coefC, out double coefD, out double coefE)
        {
            
            // Minimizes the squared left side of x^2 + a*xy + b*y^2 + c*x + d*y + e over the
            // points. Fixing the x^2 coefficient at 1 makes the problem linear in five unknowns,
            // but a curve with no x^2 term cannot be represented.
            if (xs != null) 
            {
                int count = xs.GetLength(0);
                if(count == ys.GetLength(0))
                {
	            	int n = 5; //消去法の要素数
	    
	            	//行列成分の導出
					double[,] abcde = new double[n, (n + 1)];
					// These are sums up to fourth order, named by the powers they hold; for
					// example, xxxy is the sum of x^3*y.
					double x = 0;
					double y = 0;
					double xy = 0;
					double xx = 0;
					double yy = 0;
					double xxyy = 0;
					double xxy = 0;
					double xyy = 0;
					double xxx = 0;
					double yyy = 0;
					double xxxy = 0;
					double xyyy = 0;
					double xxxx = 0;
					double yyyy = 0;
						
	                for (int k = 0; k < count; k++)
	                {
	                    x += xs[k];
	                    y += ys[k];
	                    xy += xs[k] * ys[k];
	                    xx += Math.Pow(xs[k], 2);
	                    yy += Math.Pow(ys[k], 2);
	                    xxyy += Math.Pow(xs[k], 2) * Math.Pow(ys[k], 2);
	                    xxy += Math.Pow(xs[k], 2) * ys[k];
	                    xyy += xs[k] * Math.Pow(ys[k], 2);
	                    xxx += Math.Pow(xs[k], 3);
	                    yyy += Math.Pow(ys[k], 3);
	                    xxxy += Math.Pow(xs[k], 3) * ys[k];
	                    xyyy += xs[k] * Math.Pow(ys[k], 3);
	                    xxxx += Math.Pow(xs[k], 4);
	                    yyyy += Math.Pow(ys[k], 4);
	                }
	                // Row i is the model multiplied by the i-th basis term (xy, y^2, x, y, 1) and
	                // summed over the points. Its right-hand side is minus the same product with
	                // x^2, so row 0 ends with -sum(x^3*y).
	                abcde[0, 0] = xxyy;
	                abcde[0, 1] = xyyy;
	                abcde[0, 2] = xxy;
	                abcde[0, 3] = xyy;
	                abcde[0, 4] = xy;
	                abcde[0, 5] = xxxy * (-1);
	                abcde[1, 0] = xyyy;
	                abcde[1, 1] = yyyy;
	                abcde[1, 2] = xyy;
	                abcde[1, 3] = yyy;
	                abcde[1, 4] = yy;
	                abcde[1, 5] = xxyy * (-1);
	                abcde[2, 0] = xxy;
	                abcde[2, 1] = xyy;
	                abcde[2, 2] = xx;
	                abcde[2, 3] = xy;
	                abcde[2, 4] = x;
	                abcde[2, 5] = xxx * (-1);
	                abcde[3, 0] = xyy;
	                abcde[3, 1] = yyy;
	                abcde[3, 2] = xy;
	                abcde[3, 3] = yy;
	                abcde[3, 4] = y;
	                abcde[3, 5] = xxy * (-1);
	                abcde[4, 0] = xy;
	                abcde[4, 1] = yy;
	                abcde[4, 2] = x;
	                abcde[4, 3] = y;
	                abcde[4, 4] = count;
	                abcde[4, 5] = xx * (-1);
	                
	                //消去法による連立方程式（5元一次方程式）の解
					for (int j = 0; j < n; j++)
	                {
	                    // This is the five-unknown form of the same elimination. At least five
	                    // points in general position are needed for the matrix to be nonsingular.
	                    double w = abcde[j, j];
	                    for (int l = 0; l < n + 1; l++)
	                    {
	                        abcde[j, l] /= w;
	                    }
	                    for (int r = 0; r < n; r++)
	                    {
	                        double q = abcde[r, j];
	                        for (int p = j; p < n + 1; p++)
	                        {
	                            if (r != j)
	                            {
	                                abcde[r, p] -= q * abcde[j, p];
	                            }
	                        }
	                    }
	                }
	                // Coefficients a to e come out in the order the unknowns occupy in each row.
	                coefA = abcde[0, n];
	                coefB = abcde[1, n];
	                coefC = abcde[2, n];
	                coefD = abcde[3, n];
	                coefE = abcde[4, n];
            	}
	            else
	            {
	            //行の長さエラー
					MessageBox.Show("入力された配列の長さが異なります．");
					coefA = 0;
		        	coefB = 0;
		        	coefC = 0;
		        	coefD = 0;
		        	coefE = 0;					
					return;
	            }
                
            }
            else
            {
            //配列なしエラー
				MessageBox.Show("入力された配列が不正です．．");
	      		coefA = 0;
	        	coefB = 0;
	        	coefC = 0;
	        	coefD = 0;
	        	coefE = 0;
	        	return;
            }
            
        }

        public double[] Invert3x3Matrix(double[] matrix)
        {
            if (matrix != null)
            {
                if (matrix.GetLength(0) == 9)
                {
                    // Rule-of-Sarrus determinant of the row-major matrix [m0 m1 m2; m3 m4 m5; m6
                    // m7 m8].
                    double det = (matrix[0] * matrix[4] * matrix[8]) + (matrix[2] * matrix[3] * matrix[7]) + (matrix[1] * matrix[5] * matrix[6])
                        - (matrix[2] * matrix[4] * matrix[6]) - (matrix[0] * matrix[5] * matrix[7]) - (matrix[1] * matrix[3] * matrix[8]);
                    // Only an exactly zero determinant is rejected; a nearly singular matrix
                    // passes and yields very large entries.
                    if (det != 0.0)
                    {
                       double[] result = new double[9];
                        // Each entry is a cofactor divided by det, written to the transposed
                        // position, so result[3*c + r] comes from the cofactor of row r, column c,
                        // forming the adjugate. Math.Pow(-1, r+c+2) supplies the checkerboard
                        // sign. For diag(2, 4, 5), det = 40 and the diagonal becomes 20/40 = 0.5,
                        // 10/40 = 0.25 and 8/40 = 0.2.
                        result[0] = (Math.Pow(-1.0, 2.0) * ((matrix[4] * matrix[8]) - (matrix[5] * matrix[7]))) / det;
                        result[3] = (Math.Pow(-1.0, 3.0) * ((matrix[3] * matrix[8]) - (matrix[5] * matrix[6]))) / det;
                        result[6] = (Math.Pow(-1.0, 4.0) * ((matrix[3] * matrix[7]) - (matrix[4] * matrix[6]))) / det;
                        result[1] = (Math.Pow(-1.0, 3.0) * ((matrix[1] * matrix[8]) - (matrix[2] * matrix[7]))) / det;
                        result[4] = (Math.Pow(-1.0, 4.0) * ((matrix[0] * matrix[8]) - (matrix[2] * matrix[6]))) / det;
                        result[7] = (Math.Pow(-1.0, 5.0) * ((matrix[0] * matrix[7]) - (matrix[1] * matrix[6]))) / det;
                        result[2] = (Math.Pow(-1.0, 4.0) * ((matrix[1] * matrix[5]) - (matrix[2] * matrix[4]))) / det;
                        result[5] = (Math.Pow(-1.0, 5.0) * ((matrix[0] * matrix[5]) - (matrix[2] * matrix[3]))) / det;
                        result[8] = (Math.Pow(-1.0, 6.0) * ((matrix[0] * matrix[4]) - (matrix[1] * matrix[3]))) / det;
                        return result;
                    }
                    // Each failure shows a message and returns null, so callers must check the
                    // result before indexing it.
                    MessageBox.Show("入力された配列が不正です．（det=0）");
                    return null;
                }
                MessageBox.Show("入力された配列が不正です．（正方行列3*3のみ対応）");
                return null;
            }
            MessageBox.Show("入力された配列が不正です．");
            return null;
        }

        public double[] NormalizeMatrixColumns(double[] matrix)
        {
            if (matrix != null)
            {
                if (matrix.GetLength(0) == 9)
                {
                    // norm0, norm1 and norm2 are the lengths of columns 0, 1 and 2, read at stride
                    // 3 from the row-major array.
                    double norm0 = Math.Sqrt((Math.Pow(matrix[0], 2.0) + Math.Pow(matrix[3], 2.0)) + Math.Pow(matrix[6], 2.0));
                    double norm1 = Math.Sqrt((Math.Pow(matrix[1], 2.0) + Math.Pow(matrix[4], 2.0)) + Math.Pow(matrix[7], 2.0));
                    double norm2 = Math.Sqrt((Math.Pow(matrix[2], 2.0) + Math.Pow(matrix[5], 2.0)) + Math.Pow(matrix[8], 2.0));
                    // Any zero-length column makes the method return null instead of dividing by
                    // zero. For a first column (3, 0, 4) the length is 5, and the column becomes
                    // (0.6, 0, 0.8).
                    if (((norm0 != 0.0) && (norm1 != 0.0)) && (norm2 != 0.0))
                    {
                       double[] result = new double[9];
                        result[0] = matrix[0] / norm0;
                        result[3] = matrix[3] / norm0;
                        result[6] = matrix[6] / norm0;
                        result[1] = matrix[1] / norm1;
                        result[4] = matrix[4] / norm1;
                        result[7] = matrix[7] / norm1;
                        result[2] = matrix[2] / norm2;
                        result[5] = matrix[5] / norm2;
                        result[8] = matrix[8] / norm2;
                        return result;
                    }
                    MessageBox.Show("入力された配列が不正です．（det=0）");
                    return null;
                }
                MessageBox.Show("入力された配列が不正です．（正方行列3*3のみ対応）");
                return null;
            }
            MessageBox.Show("入力された配列が不正です．");
            return null;
        }

        public double[] MultiplyMatrix3x3(double[] left, double[] right)
        {
            if ((left != null) && (right != null))
            {
                // right is read at indices 0 to 8, so it needs nine entries as well.
                if (left.GetLength(0) == 9)
                {
                    double[] result = new double[9];
                    // Entry (r, c) is the dot product of row r of left with column c of right, so
                    // the result is left*right, not right*left.
                    result[0] = (left[0] * right[0]) + (left[1] * right[3]) + (left[2] * right[6]);
                    result[1] = (left[0] * right[1]) + (left[1] * right[4]) + (left[2] * right[7]);
                    result[2] = (left[0] * right[2]) + (left[1] * right[5]) + (left[2] * right[8]);
                    result[3] = (left[3] * right[0]) + (left[4] * right[3]) + (left[5] * right[6]);
                    result[4] = (left[3] * right[1]) + (left[4] * right[4]) + (left[5] * right[7]);
                    result[5] = (left[3] * right[2]) + (left[4] * right[5]) + (left[5] * right[8]);
                    result[6] = (left[6] * right[0]) + (left[7] * right[3]) + (left[8] * right[6]);
                    result[7] = (left[6] * right[1]) + (left[7] * right[4]) + (left[8] * right[7]);
                    result[8] = (left[6] * right[2]) + (left[7] * right[5]) + (left[8] * right[8]);
                    return result;
                }
                MessageBox.Show("入力された配列が不正です．（正方行列3*3のみ対応）");
                return null;
            }
            MessageBox.Show("入力された配列が不正です．");
            return null;
        }

        /// <summary>
        /// Solves for coefU, coefV and coefW in a least-squares relation t ≈ coefU*u + coefV*v +
        /// coefW*w, where target 0, 1 or 2 picks xs, ys or zs as t. The normal matrix also gets an
        /// extra term scaled by ten times the sample count.
        /// </summary>
        public void SolveWeightedLeastSquares(int target, double[] xs, double[] ys, double[] zs, double[] u, double[] v, double[] w, out double coefU, out double coefV, out double coefW)
        {
            if (xs != null)
            {
                int count = xs.GetLength(0);
                // Besides xs, the arrays u, v, w and the chosen target array are indexed up to
                // count, so each needs at least that many entries.
                if (count == ys.GetLength(0))
                {
                    double sumUU = 0.0;
                    double sumUV = 0.0;
                    double sumUW = 0.0;
                    double sumTU = 0.0;
                    double sumVV = 0.0;
                    double sumVW = 0.0;
                    double sumTV = 0.0;
                    double sumWW = 0.0;
                    double sumTW = 0.0;
                    // samples ends equal to count. It scales the extra term so that term grows in
                    // step with the data sums.
                    double samples = 0.0;
                    for (int k = 0; k < count; k++)
                    {
                        samples += 1.0;
                        sumUU += Math.Pow(u[k], 2.0);
                        sumUV += u[k] * v[k];
                        sumUW += u[k] * w[k];
                        // A target other than 0, 1 or 2 leaves every right-hand sum at zero, and
                        // the solve then returns zero for all three coefficients.
                        if (target == 0)
                        {
                            sumTU += xs[k] * u[k];
                        }
                        if (target == 1)
                        {
                            sumTU += ys[k] * u[k];
                        }
                        if (target == 2)
                        {
                            sumTU += zs[k] * u[k];
                        }
                        sumVV += Math.Pow(v[k], 2.0);
                        sumVW += v[k] * w[k];
                        if (target == 0)
                        {
                            sumTV += xs[k] * v[k];
                        }
                        if (target == 1)
                        {
                            sumTV += ys[k] * v[k];
                        }
                        if (target == 2)
                        {
                            sumTV += zs[k] * v[k];
                        }
                        sumWW += Math.Pow(w[k], 2.0);
                        if (target == 0)
                        {
                            sumTW += xs[k] * w[k];
                        }
                        if (target == 1)
                        {
                            sumTW += ys[k] * w[k];
                        }
                        if (target == 2)
                        {
                            sumTW += zs[k] * w[k];
                        }
                    }
                    int n = 3;
                    double[,] matrix = new double[n, n + 1];
                    // The added matrix is weight*samples times [[2,1,0],[1,2,1],[0,1,2]], which is
                    // the half-gradient of weight*samples*(U^2 + (U+V)^2 + (V+W)^2 + W^2). That
                    // pattern is positive definite, so the system stays solvable even when u, v
                    // and w are linearly dependent.
                    double weight = 10.0;
                    matrix[0, 0] = sumUU + ((weight * 2.0) * samples);
                    matrix[0, 1] = (weight * samples) + sumUV;
                    matrix[0, 2] = sumUW;
                    matrix[0, 3] = sumTU;
                    matrix[1, 0] = (weight * samples) + sumUV;
                    matrix[1, 1] = sumVV + ((weight * 2.0) * samples);
                    matrix[1, 2] = (weight * samples) + sumVW;
                    matrix[1, 3] = sumTV;
                    matrix[2, 0] = sumUW;
                    matrix[2, 1] = (weight * samples) + sumVW;
                    matrix[2, 2] = sumWW + ((weight * 2.0) * samples);
                    matrix[2, 3] = sumTW;
                    // This is the same unpivoted Gauss-Jordan elimination as in the fitting
                    // methods. With at least one sample the matrix is positive definite, so every
                    // pivot is positive; with empty arrays the matrix is all zero and the results
                    // are NaN.
                    for (int m = 0; m < n; m++)
                    {
                        double pivot = matrix[m, m];
                        for (int col = 0; col < (n + 1); col++)
                        {
                            matrix[m, col] /= pivot;
                        }
                        for (int row = 0; row < n; row++)
                        {
                            double factor = matrix[row, m];
                            for (int col = m; col < (n + 1); col++)
                            {
                                if (row != m)
                                {
                                    matrix[row, col] -= factor * matrix[m, col];
                                }
                            }
                        }
                    }
                    coefU = matrix[0, n];
                    coefV = matrix[1, n];
                    coefW = matrix[2, n];
                }
                else
                {
                    MessageBox.Show("入力された配列の長さが異なります．");
                    coefU = 0.0;
                    coefV = 0.0;
                    coefW = 0.0;
                }
            }
            else
            {
                MessageBox.Show("入力された配列が不正です．．");
                coefU = 0.0;
                coefV = 0.0;
                coefW = 0.0;
            }
        }

        public void TransformPointsEuler(double[] xs, double[] ys, double[] zs, double[] angles, double[] offset)
        {
            if (xs != null)
            {
                int count = xs.GetLength(0);
                if ((count == ys.GetLength(0)) && (count == zs.GetLength(0)))
                {
                    // The originals are copied because each output coordinate depends on all three
                    // inputs. Writing xs[j] and then reading it for ys[j] would mix new and old
                    // values.
                    double[] srcX = new double[count];
                    double[] srcY = new double[count];
                    double[] srcZ = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        srcX[i] = xs[i];
                        srcY[i] = ys[i];
                        srcZ[i] = zs[i];
                    }
                    double[] rad = new double[3];
                    // Angles arrive in degrees; angles[0], angles[1] and angles[2] are the turns
                    // about x, y and z.
                    rad[0] = (angles[0] * Math.PI) / 180.0;
                    rad[1] = (angles[1] * Math.PI) / 180.0;
                    rad[2] = (angles[2] * Math.PI) / 180.0;
                    // rot is stored transposed: its row k holds column k of
                    // Rz(angles[2])*Ry(angles[1])*Rx(angles[0]), which is why the loop below reads
                    // it down its columns. Points are therefore turned about x first, then y, then
                    // z.
                    double[] rot = new double[9];
                    rot[0] = Math.Cos(rad[1]) * Math.Cos(rad[2]);
                    rot[1] = Math.Cos(rad[1]) * Math.Sin(rad[2]);
                    rot[2] = -Math.Sin(rad[1]);
                    rot[3] = (Math.Sin(rad[0]) * Math.Sin(rad[1])) * Math.Cos(rad[2]) - (Math.Cos(rad[0]) * Math.Sin(rad[2]));
                    rot[4] = (Math.Sin(rad[0]) * Math.Sin(rad[1])) * Math.Sin(rad[2]) + (Math.Cos(rad[0]) * Math.Cos(rad[2]));
                    rot[5] = Math.Sin(rad[0]) * Math.Cos(rad[1]);
                    rot[6] = (Math.Cos(rad[0]) * Math.Sin(rad[1])) * Math.Cos(rad[2]) + (Math.Sin(rad[0]) * Math.Sin(rad[2]));
                    rot[7] = (Math.Cos(rad[0]) * Math.Sin(rad[1])) * Math.Sin(rad[2]) - (Math.Sin(rad[0]) * Math.Cos(rad[2]));
                    rot[8] = Math.Cos(rad[0]) * Math.Cos(rad[1]);
                    for (int j = 0; j < count; j++)
                    {
                        // Points are rotated about the origin, then shifted by offset. With angles
                        // (0, 0, 90) and a zero offset, (1, 0, 0) becomes (0, 1, 0) up to
                        // rounding.
                        xs[j] = (((srcX[j] * rot[0]) + (srcY[j] * rot[3])) + (srcZ[j] * rot[6])) + offset[0];
                        ys[j] = (((srcX[j] * rot[1]) + (srcY[j] * rot[4])) + (srcZ[j] * rot[7])) + offset[1];
                        zs[j] = (((srcX[j] * rot[2]) + (srcY[j] * rot[5])) + (srcZ[j] * rot[8])) + offset[2];
                    }
                }
                else
                {
                    MessageBox.Show("入力された配列の長さが異なります．");
                }
            }
            else
            {
                MessageBox.Show("入力された配列が不正です．．");
            }
        }

        public void ApplyAffineTransform(double[] xs, double[] ys, double[] zs, double[] matrix, double[] offset)
        {
            if (xs != null)
            {
                int count = xs.GetLength(0);
                if ((count == ys.GetLength(0)) && (count == zs.GetLength(0)))
                {
                    // Copying first keeps each point's original coordinates available while the
                    // arrays are overwritten in place.
                    double[] srcX = new double[count];
                    double[] srcY = new double[count];
                    double[] srcZ = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        srcX[i] = xs[i];
                        srcY[i] = ys[i];
                        srcZ[i] = zs[i];
                    }
                    for (int j = 0; j < count; j++)
                    {
                        // Unlike the Euler methods, matrix is applied by rows, so this computes
                        // matrix*p + offset for a row-major matrix such as one from
                        // Invert3x3Matrix or MultiplyMatrix3x3.
                        xs[j] = (((srcX[j] * matrix[0]) + (srcY[j] * matrix[1])) + (srcZ[j] * matrix[2])) + offset[0];
                        ys[j] = (((srcX[j] * matrix[3]) + (srcY[j] * matrix[4])) + (srcZ[j] * matrix[5])) + offset[1];
                        zs[j] = (((srcX[j] * matrix[6]) + (srcY[j] * matrix[7])) + (srcZ[j] * matrix[8])) + offset[2];
                    }
                }
                else
                {
                    MessageBox.Show("入力された配列の長さが異なります．");
                }
            }
            else
            {
                MessageBox.Show("入力された配列が不正です．．");
            }
        }

        public void ApplyRotationMatrix(double[] xs, double[] ys, double[] zs, double[] matrix)
        {
            if (xs != null)
            {
                int count = xs.GetLength(0);
                if ((count == ys.GetLength(0)) && (count == zs.GetLength(0)))
                {
                    double[] srcX = new double[count];
                    double[] srcY = new double[count];
                    double[] srcZ = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        srcX[i] = xs[i];
                        srcY[i] = ys[i];
                        srcZ[i] = zs[i];
                    }
                    for (int j = 0; j < count; j++)
                    {
                        // This is the same row-wise product as ApplyAffineTransform, without an
                        // offset. Nothing checks that matrix is orthogonal, so any 3x3 linear map
                        // is applied.
                        xs[j] = ((srcX[j] * matrix[0]) + (srcY[j] * matrix[1])) + (srcZ[j] * matrix[2]);
                        ys[j] = ((srcX[j] * matrix[3]) + (srcY[j] * matrix[4])) + (srcZ[j] * matrix[5]);
                        zs[j] = ((srcX[j] * matrix[6]) + (srcY[j] * matrix[7])) + (srcZ[j] * matrix[8]);
                    }
                }
                else
                {
                    MessageBox.Show("入力された配列の長さが異なります．");
                }
            }
            else
            {
                MessageBox.Show("入力された配列が不正です．．");
            }
        }

        public void RotatePointsEulerAboutCenter(double[] xs, double[] ys, double[] zs, int count, double[] center, double[] angles, double[] offset)
        {
            // count is taken as given, so every array must hold at least count entries. Points
            // move into center-relative coordinates before rotating.
            double[] relX = new double[count];
            double[] relY = new double[count];
            double[] relZ = new double[count];
            for (int i = 0; i < count; i++)
            {
                relX[i] = xs[i] - center[0];
                relY[i] = ys[i] - center[1];
                relZ[i] = zs[i] - center[2];
            }
            double[] rad = new double[3];
            rad[0] = (angles[0] * Math.PI) / 180.0;
            rad[1] = (angles[1] * Math.PI) / 180.0;
            rad[2] = (angles[2] * Math.PI) / 180.0;
            double[] rot = new double[9];
            rot[0] = Math.Cos(rad[1]) * Math.Cos(rad[2]);
            rot[1] = Math.Cos(rad[1]) * Math.Sin(rad[2]);
            rot[2] = -Math.Sin(rad[1]);
            rot[3] = (Math.Sin(rad[0]) * Math.Sin(rad[1])) * Math.Cos(rad[2]) - (Math.Cos(rad[0]) * Math.Sin(rad[2]));
            rot[4] = (Math.Sin(rad[0]) * Math.Sin(rad[1])) * Math.Sin(rad[2]) + (Math.Cos(rad[0]) * Math.Cos(rad[2]));
            rot[5] = Math.Sin(rad[0]) * Math.Cos(rad[1]);
            rot[6] = (Math.Cos(rad[0]) * Math.Sin(rad[1])) * Math.Cos(rad[2]) + (Math.Sin(rad[0]) * Math.Sin(rad[2]));
            rot[7] = (Math.Cos(rad[0]) * Math.Sin(rad[1])) * Math.Sin(rad[2]) - (Math.Sin(rad[0]) * Math.Cos(rad[2]));
            rot[8] = Math.Cos(rad[0]) * Math.Cos(rad[1]);
            for (int j = 0; j < count; j++)
            {
                // Rotating about center means subtracting it, applying the same transposed Euler
                // matrix as TransformPointsEuler, and adding it back before the offset. A point
                // equal to center therefore moves only by offset.
                xs[j] = ((((relX[j] * rot[0]) + (relY[j] * rot[3])) + (relZ[j] * rot[6])) + center[0]) + offset[0];
                ys[j] = ((((relX[j] * rot[1]) + (relY[j] * rot[4])) + (relZ[j] * rot[7])) + center[1]) + offset[1];
                zs[j] = ((((relX[j] * rot[2]) + (relY[j] * rot[5])) + (relZ[j] * rot[8])) + center[2]) + offset[2];
            }
        }


        public void TransformPointEuler(ref double x, ref double y, ref double z, double[] center, double[] angles, double[] offset)
        {
            // Single-point form of RotatePointsEulerAboutCenter that updates the coordinates
            // through ref. It rebuilds the rotation matrix on every call.
            double relX = x - center[0];
            double relY = y - center[1];
            double relZ = z - center[2];
            double[] rad = new double[3];
            rad[0] = (angles[0] * Math.PI) / 180.0;
            rad[1] = (angles[1] * Math.PI) / 180.0;
            rad[2] = (angles[2] * Math.PI) / 180.0;
            double[] rot = new double[9];
            rot[0] = Math.Cos(rad[1]) * Math.Cos(rad[2]);
            rot[1] = Math.Cos(rad[1]) * Math.Sin(rad[2]);
            rot[2] = -Math.Sin(rad[1]);
            rot[3] = (Math.Sin(rad[0]) * Math.Sin(rad[1])) * Math.Cos(rad[2]) - (Math.Cos(rad[0]) * Math.Sin(rad[2]));
            rot[4] = (Math.Sin(rad[0]) * Math.Sin(rad[1])) * Math.Sin(rad[2]) + (Math.Cos(rad[0]) * Math.Cos(rad[2]));
            rot[5] = Math.Sin(rad[0]) * Math.Cos(rad[1]);
            rot[6] = (Math.Cos(rad[0]) * Math.Sin(rad[1])) * Math.Cos(rad[2]) + (Math.Sin(rad[0]) * Math.Sin(rad[2]));
            rot[7] = (Math.Cos(rad[0]) * Math.Sin(rad[1])) * Math.Sin(rad[2]) - (Math.Sin(rad[0]) * Math.Cos(rad[2]));
            rot[8] = Math.Cos(rad[0]) * Math.Cos(rad[1]);
            x = (((relX * rot[0]) + (relY * rot[3])) + (relZ * rot[6])) + center[0] + offset[0];
            y = (((relX * rot[1]) + (relY * rot[4])) + (relZ * rot[7])) + center[1] + offset[1];
            z = (((relX * rot[2]) + (relY * rot[5])) + (relZ * rot[8])) + center[2] + offset[2];

        }

        public void RotatePointsAxisAngle(double[] xs, double[] ys, double[] zs, int count, double[] center, double angle, double[] axis)
        {
            double[] relX = new double[count];
            double[] relY = new double[count];
            double[] relZ = new double[count];
            for (int i = 0; i < count; i++)
            {
                relX[i] = xs[i] - center[0];
                relY[i] = ys[i] - center[1];
                relZ[i] = zs[i] - center[2];
            }
            double rad = (angle * Math.PI) / 180.0;
            double[] rot = new double[9];
            // rot is the axis-angle (Rodrigues) rotation matrix in row-major order. It is a pure
            // rotation only when axis has unit length, which NormalizeVector3 can provide.
            rot[0] = ((1.0 - Math.Cos(rad)) * Math.Pow(axis[0], 2.0)) + Math.Cos(rad);
            rot[1] = ((axis[0] * axis[1]) * (1.0 - Math.Cos(rad))) - (axis[2] * Math.Sin(rad));
            rot[2] = ((axis[0] * axis[2]) * (1.0 - Math.Cos(rad))) + (axis[1] * Math.Sin(rad));
            rot[3] = ((axis[0] * axis[1]) * (1.0 - Math.Cos(rad))) + (axis[2] * Math.Sin(rad));
            rot[4] = ((1.0 - Math.Cos(rad)) * Math.Pow(axis[1], 2.0)) + Math.Cos(rad);
            rot[5] = ((axis[1] * axis[2]) * (1.0 - Math.Cos(rad))) - (axis[0] * Math.Sin(rad));
            rot[6] = ((axis[0] * axis[2]) * (1.0 - Math.Cos(rad))) - (axis[1] * Math.Sin(rad));
            rot[7] = ((axis[1] * axis[2]) * (1.0 - Math.Cos(rad))) + (axis[0] * Math.Sin(rad));
            rot[8] = ((1.0 - Math.Cos(rad)) * Math.Pow(axis[2], 2.0)) + Math.Cos(rad);
            for (int j = 0; j < count; j++)
            {
                // The loop reads rot down its columns, which applies its transpose. With axis (0,
                // 0, 1) and 90 degrees, (1, 0, 0) goes to (0, -1, 0), the opposite sense to the
                // Euler methods for a 90-degree z angle. No offset is added here.
                xs[j] = (((relX[j] * rot[0]) + (relY[j] * rot[3])) + (relZ[j] * rot[6])) + center[0];
                ys[j] = (((relX[j] * rot[1]) + (relY[j] * rot[4])) + (relZ[j] * rot[7])) + center[1];
                zs[j] = (((relX[j] * rot[2]) + (relY[j] * rot[5])) + (relZ[j] * rot[8])) + center[2];
            }
        }

        public void RotatePointAxisAngle(ref double x, ref double y, ref double z, double[] center, double angle, double[] axis)
        {
            // Single-point form of RotatePointsAxisAngle, with the same matrix used column-wise in
            // the same way, updating x, y and z through ref.
            double relX = x - center[0];
            double relY = y - center[1];
            double relZ = z - center[2];
            double rad = (angle * Math.PI) / 180.0;
            double[] rot = new double[9];
            rot[0] = ((1.0 - Math.Cos(rad)) * Math.Pow(axis[0], 2.0)) + Math.Cos(rad);
            rot[1] = ((axis[0] * axis[1]) * (1.0 - Math.Cos(rad))) - (axis[2] * Math.Sin(rad));
            rot[2] = ((axis[0] * axis[2]) * (1.0 - Math.Cos(rad))) + (axis[1] * Math.Sin(rad));
            rot[3] = ((axis[0] * axis[1]) * (1.0 - Math.Cos(rad))) + (axis[2] * Math.Sin(rad));
            rot[4] = ((1.0 - Math.Cos(rad)) * Math.Pow(axis[1], 2.0)) + Math.Cos(rad);
            rot[5] = ((axis[1] * axis[2]) * (1.0 - Math.Cos(rad))) - (axis[0] * Math.Sin(rad));
            rot[6] = ((axis[0] * axis[2]) * (1.0 - Math.Cos(rad))) - (axis[1] * Math.Sin(rad));
            rot[7] = ((axis[1] * axis[2]) * (1.0 - Math.Cos(rad))) + (axis[0] * Math.Sin(rad));
            rot[8] = ((1.0 - Math.Cos(rad)) * Math.Pow(axis[2], 2.0)) + Math.Cos(rad);
            x = (((relX * rot[0]) + (relY * rot[3])) + (relZ * rot[6])) + center[0];
            y = (((relX * rot[1]) + (relY * rot[4])) + (relZ * rot[7])) + center[1];
            z = (((relX * rot[2]) + (relY * rot[5])) + (relZ * rot[8])) + center[2];
        }

        public bool IsNonNegative(double value)
        {
            // Zero counts as non-negative. NaN fails the comparison and returns false.
            if (value >= 0.0)
            {
                return true;
            }
            return false;
        }

        public void NormalizeVector3(double[] vector)
        {
            // Scales the first three entries in place to unit length. A zero vector divides 0 by 0
            // and leaves NaN in every entry.
            double length = Math.Sqrt((Math.Pow(vector[0], 2.0) + Math.Pow(vector[1], 2.0)) + Math.Pow(vector[2], 2.0));
            for (int i = 0; i < 3; i++)
            {
                vector[i] /= length;
            }
        }

        public double DotProduct(double[] left, double[] right)
        {
            // Works for any pair of equal lengths. On a mismatch it shows a message and returns 0,
            // which looks the same as a true zero product.
            if (left.GetLength(0) == right.GetLength(0))
            {
                double sum = 0.0;
                for (int i = 0; i < left.GetLength(0); i++)
                {
                    sum += left[i] * right[i];
                }
                return sum;
            }
            MessageBox.Show("入力された配列の次元数が異なります！");
            return 0.0;
        }

        public double[] CrossProduct(double[] left, double[] right)
        {
            // Both inputs must have exactly three entries. For (1,0,0) and (0,1,0) the result is
            // (0,0,1).
            if ((left.GetLength(0) == right.GetLength(0)) && (right.GetLength(0) == 3))
            {
                double[] result = new double[left.GetLength(0)];
                result[0] = (left[1] * right[2]) - (left[2] * right[1]);
                result[1] = (left[2] * right[0]) - (left[0] * right[2]);
                result[2] = (left[0] * right[1]) - (left[1] * right[0]);
                return result;
            }
            MessageBox.Show("入力された配列の次元数が異なります！");
            return null;
        }

        public double DistancePointToLine(double[] lineStart, double[] lineEnd, double[] point)
        {
            // The line is infinite through lineStart and lineEnd. The point is projected onto the
            // unit direction to find the foot of the perpendicular.
            double[] direction = new double[3];
            for (int i = 0; i < 3; i++)
            {
                direction[i] = lineEnd[i] - lineStart[i];
            }
            NormalizeVector3(direction);
            double[] toPoint = new double[3];
            for (int j = 0; j < 3; j++)
            {
                toPoint[j] = point[j] - lineStart[j];
            }
            // projection is the signed distance along the line from lineStart. For start (0,0,0),
            // end (2,0,0) and point (1,3,0), it is 1, the foot is (1,0,0) and the returned
            // distance is 3. Equal start and end give a NaN direction and a NaN result.
            double projection = DotProduct(direction, toPoint);
            double[] foot = new double[3];
            foot[0] = (direction[0] * projection) + lineStart[0];
            foot[1] = (direction[1] * projection) + lineStart[1];
            foot[2] = (direction[2] * projection) + lineStart[2];
            return Distance3D(foot, point);
        }

        public double Distance3D(double[] first, double[] second)
        {
            // Euclidean distance using only the first three entries of each array.
            double sum = (Math.Pow(first[0] - second[0], 2.0) + 
            Math.Pow(first[1] - second[1], 2.0)) + Math.Pow(first[2] - second[2], 2.0);
            return Math.Sqrt(sum);
        }

        public void BubbleSortAscending(double[] values)
        {
            if (values != null)
            {
                int rows = values.GetLength(0);
                // Runs rows-1 full passes with no early exit, so the cost is quadratic even for
                // sorted input. Each pass carries the largest remaining value to the end, so [3,
                // 1, 2] becomes [1, 2, 3] after the first pass. Arrays of length 0 or 1 are left
                // unchanged.
                for (int i = 0; i < (rows - 1); i++)
                {
                    for (int j = 0; j < (rows - 1); j++)
                    {
                        if (values[j] > values[j + 1])
                        {
                            double temp = values[j];
                            values[j] = values[j + 1];
                            values[j + 1] = temp;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("入力された配列が不正です．");
            }
        }

        public double TruncateToDigits(double value, int digits)
        {
            // The cast to int drops the fraction toward zero. So 3.14159 with 2 digits gives 314
            // and then 3.14, and -2.567 with 1 digit gives -25 and then -2.5. The scaled value has
            // to fit in an int.
            int scaled = (int)(value * Math.Pow(10.0, digits));
            return scaled / Math.Pow(10.0, digits);
        }

        public bool IsNumericInRange(string text, double min, double max)
        {
            int validCount = 0;
            // value starts outside the range, though TryParse overwrites it before any comparison.
            double value = max + 1.0;
            // Only digits and the period pass this filter, so signs, exponents, spaces and commas
            // make the method return false even when the text would parse.
            string allowed = "0123456789.";
            int length = text.Length;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (allowed.IndexOf(ch) != -1)
                {
                    validCount++;
                }
            }
            // Empty text fails here. Text like 1.2.3 passes the filter but fails TryParse below.
            if ((length != 0) && (validCount == length))
            {
                // This TryParse overload uses the current culture's number format.
                if (!double.TryParse(text, out value))
                {
                    return false;
                }
                // Both bounds are inclusive: with min 0 and max 20, 20 and 12.5 return true and
                // 20.5 returns false.
                if ((min <= value) && (value <= max))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        public long GetCounterTicks()
        {
            // Returns the raw counter value. SplitElapsedTime expects a count of such ticks, for
            // example the difference of two readings.
            return ReadPerformanceValue(0);
        }

        public void SplitElapsedTime(long ticks, out int minutes, out int seconds, out int milliseconds)
        {
            long frequency = ReadPerformanceValue(1);
            // Ticks convert to microseconds and then to whole milliseconds. With a frequency of
            // 10,000,000 and 754,321,000 ticks, that is 75,432,100 microseconds, or 75,432 ms,
            // which splits into 1 minute, 15 seconds and 432 ms. The multiplication by 1,000,000
            // overflows long once ticks exceeds about 9.2e12.
            long elapsedMs = ((1000000L * ticks) / frequency) / 1000L;
            minutes = (int)(elapsedMs / 60000L);
            seconds = (int)((elapsedMs - (minutes * 60000)) / 1000);
            milliseconds = (int)((elapsedMs - (minutes * 60000)) - (seconds * 1000));
        }

        private long ReadPerformanceValue(int kind)
        {
            // kind 0 reads the counter and kind 1 the frequency; any other kind returns the
            // initial 0. The short value returned by the Win32 call is ignored.
            long result = 0L;
            if (kind == 0)
            {
                QueryPerformanceCounter(ref result);
            }
            if (kind == 1)
            {
                QueryPerformanceFrequency(ref result);
            }
            return result;
        }

        /// <summary>
        /// Win32 entry points that write the current counter value and its ticks-per-second
        /// frequency into value.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern short QueryPerformanceCounter(ref long value);
        [DllImport("kernel32.dll")]
        private static extern short QueryPerformanceFrequency(ref long value);
    }
}
