/*
 * Checks MathUtilities against cases whose answers are known exactly. It covers lines and curves
 * through given points and least-squares fits to points lying exactly on a plane, circle or
 * ellipse. It also covers 3 × 3 matrix routines, point rotations and transforms, vector helpers,
 * sorting, truncation, the numeric text check and the tick timer. Near compares results to nine
 * decimal places, and the point transforms change the arrays or ref variables they are given.
 */
using System;
using System.Threading;
using Numerics;
using Xunit;

namespace App.Tests
{
    public class MathUtilitiesTests
    {
        private readonly MathUtilities math = new MathUtilities();

        private static void Near(double[] expected, double[] actual)
        {
            // Lengths are compared first, so a short result fails on the count instead of throwing
            // inside the loop.
            Assert.Equal( expected.Length, actual.Length );
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal( expected[i], actual[i], 9 );
            }
        }

        [Fact]
        public void CalcLineCoefficientsPassesThroughBothPointsAndNudgesAVerticalPair()
        {
            double slope, intercept;
            // For points (0, 1) and (2, 5), the slope is 4 / 2 = 2 and the intercept is 1.
            math.CalcLineCoefficients( 0, 1, 2, 5, out slope, out intercept );
            Near( new double[] { 2, 1 }, new[] { slope, intercept } );

            // x1 becomes 0.9: slope (0 - 2) / (0.9 - 1) = 20, intercept 0 - 20 * 0.9.
            math.CalcLineCoefficients( 1, 0, 1, 2, out slope, out intercept );
            Near( new double[] { 20, -18 }, new[] { slope, intercept } );
        }

        [Fact]
        public void FitQuadraticCurveFindsAKnownParabola()
        {
            // y = 2x^2 - 3x + 1
            double a, b, c;
            // All three points lie on it: x = 0 gives 1, x = 1 gives 2 - 3 + 1 = 0, and x = 2
            // gives 8 - 6 + 1 = 3.
            math.FitQuadraticCurve( 0, 1, 1, 0, 2, 3, out a, out b, out c );
            Near( new double[] { 2, -3, 1 }, new[] { a, b, c } );

            // y = x^2 through x = -1 and 1, where x1^2 - x2^2 is zero
            math.FitQuadraticCurve( -1, 1, 1, 1, 2, 4, out a, out b, out c );
            Near( new double[] { 1, 0, 0 }, new[] { a, b, c } );
        }

        [Fact]
        public void FitPlaneLeastSquaresFindsAKnownPlane()
        {
            // x + 2y + 3z + 4 = 0
            double[] ys = { 0, 1, 0, 1, 2 };
            double[] zs = { 0, 0, 1, 1, -1 };
            double[] xs = new double[5];
            for (int i = 0; i < 5; i++)
            {
                // All five points lie exactly on the plane, and the coefficients come back as 2,
                // 3, 4, matching x + a·y + b·z + c = 0.
                xs[i] = -2 * ys[i] - 3 * zs[i] - 4;
            }
            double a, b, c;
            math.FitPlaneLeastSquares( xs, ys, zs, out a, out b, out c );
            Near( new double[] { 2, 3, 4 }, new[] { a, b, c } );
        }

        [Fact]
        public void FitCircleLeastSquaresFindsAKnownCircleInTheXzPlane()
        {
            // Centre (x 1, z 2), radius 3; y plays no part.
            double[] xs = { 4, -2, 1, 1, 1 + 3 / Math.Sqrt( 2 ) };
            double[] zs = { 2, 2, 5, -1, 2 + 3 / Math.Sqrt( 2 ) };
            double[] ys = { 7, -3, 0, 9, 1 };
            double centerX, centerZ, radius;
            math.FitCircleLeastSquares( xs, ys, zs, out centerX, out centerZ, out radius );
            Near( new double[] { 1, 2, 3 }, new[] { centerX, centerZ, radius } );
        }

        [Fact]
        public void FitConicLeastSquaresFindsAKnownEllipse()
        {
            // (x - 1)^2 / 4 + (y - 2)^2 = 1, i.e. x^2 + 0xy + 4y^2 - 2x - 16y + 13 = 0
            double[] xs = new double[8];
            double[] ys = new double[8];
            for (int i = 0; i < 8; i++)
            {
                // Eight points at 45-degree steps around the ellipse, starting 0.3 radians in.
                double t = i * Math.PI / 4 + 0.3;
                xs[i] = 1 + 2 * Math.Cos( t );
                ys[i] = 2 + Math.Sin( t );
            }
            double a, b, c, d, e;
            math.FitConicLeastSquares( xs, ys, out a, out b, out c, out d, out e );
            // The x² coefficient is taken as 1 and not returned, so the five outputs are the xy,
            // y², x, y and constant terms.
            Near( new double[] { 0, 4, -2, -16, 13 }, new[] { a, b, c, d, e } );
        }

        [Fact]
        public void Invert3x3MatrixTimesTheMatrixIsTheIdentity()
        {
            double[] matrix = { 2, 1, 0, 0, 1, 3, 1, 0, 1 };   // det 5
            double[] inverse = math.Invert3x3Matrix( matrix );
            Near( new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, math.MultiplyMatrix3x3( inverse, matrix ) );
            // Both orders are checked, so the result must be a two-sided inverse.
            Near( new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, math.MultiplyMatrix3x3( matrix, inverse ) );
        }

        [Fact]
        public void NormalizeMatrixColumnsGivesUnitColumns()
        {
            double[] result = math.NormalizeMatrixColumns( new double[] { 3, 0, 0, 4, 2, 0, 0, 0, -5 } );
            // The entries run row by row, so column 0 is (3, 4, 0) with length 5 and becomes (0.6,
            // 0.8, 0). The other columns have one entry each and become 1 and -1.
            Near( new double[] { 0.6, 0, 0, 0.8, 1, 0, 0, 0, -1 }, result );
        }

        [Fact]
        public void SolveWeightedLeastSquaresSolvesTheWeightedSystemForTheChosenTarget()
        {
            // One sample, u 1, v 0, w 0, target x 26: 21a + 10b = 26, 10a + 20b + 10c = 0,
            // 10b + 20c = 0, so a = 78/43, b = -52/43, c = 26/43.
            double[] one = { 1 }, zero = { 0 };
            double a, b, c;
            math.SolveWeightedLeastSquares( 0, new double[] { 26 }, new double[] { 5 }, new double[] { 7 }, one, zero, zero, out a, out b, out c );
            Near( new[] { 78 / 43.0, -52 / 43.0, 26 / 43.0 }, new[] { a, b, c } );

            // The same with z as target, and a target outside 0-2 leaves every right-hand sum 0.
            math.SolveWeightedLeastSquares( 2, new double[] { 5 }, new double[] { 5 }, new double[] { 26 }, one, zero, zero, out a, out b, out c );
            Near( new[] { 78 / 43.0, -52 / 43.0, 26 / 43.0 }, new[] { a, b, c } );
            math.SolveWeightedLeastSquares( 3, new double[] { 26 }, new double[] { 26 }, new double[] { 26 }, one, zero, zero, out a, out b, out c );
            Near( new double[] { 0, 0, 0 }, new[] { a, b, c } );
        }

        [Fact]
        public void EulerTransformsTurnAQuarterAboutZ()
        {
            // An angle of 90 about z turns (1, 0, 0) into (0, 1, 0).
            double[] angles = { 0, 0, 90 };
            double[] xs = { 1 }, ys = { 0 }, zs = { 0 };
            math.TransformPointsEuler( xs, ys, zs, angles, new double[] { 1, 2, 3 } );
            // (1, 0, 0) turns to (0, 1, 0), and the offset (1, 2, 3) then gives (1, 3, 3).
            Near( new double[] { 1, 3, 3 }, new[] { xs[0], ys[0], zs[0] } );

            xs = new double[] { 2 }; ys = new double[] { 0 }; zs = new double[] { 0 };
            math.RotatePointsEulerAboutCenter( xs, ys, zs, 1, new double[] { 1, 0, 0 }, angles, new double[] { 0, 0, 1 } );
            // Relative to centre (1, 0, 0) the point is (1, 0, 0), which turns to (0, 1, 0).
            // Adding back the centre and the offset (0, 0, 1) gives (1, 1, 1).
            Near( new double[] { 1, 1, 1 }, new[] { xs[0], ys[0], zs[0] } );

            double x = 2, y = 0, z = 0;
            math.TransformPointEuler( ref x, ref y, ref z, new double[] { 1, 0, 0 }, angles, new double[] { 0, 0, 1 } );
            // The single-point version takes the point by ref and gives the same result.
            Near( new double[] { 1, 1, 1 }, new[] { x, y, z } );
        }

        [Fact]
        public void AffineAndRotationMatricesMultiplyTheRowsByThePoint()
        {
            double[] matrix = { 0, -1, 0, 1, 0, 0, 0, 0, 1 };
            double[] xs = { 1 }, ys = { 2 }, zs = { 3 };
            math.ApplyAffineTransform( xs, ys, zs, matrix, new double[] { 1, 1, 1 } );
            // Taking each matrix row times the point gives (-2, 1, 3), and the offset (1, 1, 1)
            // makes it (-1, 2, 4).
            Near( new double[] { -1, 2, 4 }, new[] { xs[0], ys[0], zs[0] } );

            xs = new double[] { 1 }; ys = new double[] { 2 }; zs = new double[] { 3 };
            math.ApplyRotationMatrix( xs, ys, zs, matrix );
            // With no offset, the result is just the rows times the point.
            Near( new double[] { -2, 1, 3 }, new[] { xs[0], ys[0], zs[0] } );
        }

        [Fact]
        public void AxisAngleRotationsApplyTheTransposedRodriguesMatrix()
        {
            // 90 about the z axis through the centre turns (1, 0, 0) into (0, -1, 0).
            double[] axis = { 0, 0, 1 };
            double[] xs = { 1 }, ys = { 0 }, zs = { 5 };
            math.RotatePointsAxisAngle( xs, ys, zs, 1, new double[] { 0, 0, 0 }, 90, axis );
            // The turn is clockwise seen from +z, and z keeps its value 5.
            Near( new double[] { 0, -1, 5 }, new[] { xs[0], ys[0], zs[0] } );

            double x = 1, y = 1, z = 0;
            math.RotatePointAxisAngle( ref x, ref y, ref z, new double[] { 1, 0, 0 }, 90, axis );
            // Relative to centre (1, 0, 0) the point is (0, 1, 0), which turns to (1, 0, 0), and
            // adding the centre gives (2, 0, 0).
            Near( new double[] { 2, 0, 0 }, new[] { x, y, z } );
        }

        [Fact]
        public void VectorRoutines()
        {
            double[] vector = { 3, 0, 4 };
            math.NormalizeVector3( vector );
            // The vector is normalized in place, since (3, 0, 4) has length 5.
            Near( new[] { 0.6, 0, 0.8 }, vector );

            // 4 + 10 + 18 = 32.
            Assert.Equal( 32, math.DotProduct( new double[] { 1, 2, 3 }, new double[] { 4, 5, 6 } ) );
            Near( new double[] { -3, 6, -3 }, math.CrossProduct( new double[] { 1, 2, 3 }, new double[] { 4, 5, 6 } ) );
            // The difference (1, 2, 2) has length 3.
            Assert.Equal( 3, math.Distance3D( new double[] { 1, 1, 1 }, new double[] { 2, 3, 3 } ), 9 );
            // The line through (1, 0, 0) and (3, 0, 0) is the x axis, so (7, 3, 4) lies √(9 + 16)
            // = 5 from it.
            Assert.Equal( 5, math.DistancePointToLine( new double[] { 1, 0, 0 }, new double[] { 3, 0, 0 }, new double[] { 7, 3, 4 } ), 9 );
            // Zero counts as non-negative.
            Assert.True( math.IsNonNegative( 0 ) );
            Assert.False( math.IsNonNegative( -0.1 ) );
        }

        [Fact]
        public void BubbleSortAscendingSortsInPlace()
        {
            double[] values = { 3, -1, 2, 2, 0 };
            math.BubbleSortAscending( values );
            // Equal values are both kept.
            Assert.Equal( new double[] { -1, 0, 2, 2, 3 }, values );
        }

        [Fact]
        public void TruncateToDigitsCutsTowardZero()
        {
            Assert.Equal( 3.14, math.TruncateToDigits( 3.14159, 2 ) );
            // Cutting toward zero gives -1.23, where rounding would give -1.24.
            Assert.Equal( -1.23, math.TruncateToDigits( -1.239, 2 ) );
        }

        [Theory]
        [InlineData( "50", true )]
        [InlineData( "100", true )]
        [InlineData( "100.5", false )]
        [InlineData( "", false )]
        [InlineData( "-5", false )]
        [InlineData( "1.2.3", false )]
        public void IsNumericInRangeAcceptsOnlyPlainNumbersWithinTheBounds(string text, bool expected)
        {
            // With bounds 0 to 100, "100" passes, so the upper bound is included. "-5" lies below
            // the range, and "" and "1.2.3" are not numbers.
            Assert.Equal( expected, math.IsNumericInRange( text, 0, 100 ) );
        }

        [Fact]
        public void TimerCountsAndSplitsTicks()
        {
            long start = math.GetCounterTicks();
            Thread.Sleep( 20 );
            int minutes, seconds, milliseconds;
            math.SplitElapsedTime( math.GetCounterTicks() - start, out minutes, out seconds, out milliseconds );
            Assert.InRange( (minutes * 60 + seconds) * 1000 + milliseconds, 19, 60000 );

            math.SplitElapsedTime( 754320000, out minutes, out seconds, out milliseconds );
            // 754320000 ticks is 75.432 seconds, so ten million ticks make one second here.
            Assert.Equal( new[] { 1, 15, 432 }, new[] { minutes, seconds, milliseconds } );
        }
    }
}
