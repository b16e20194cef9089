// Stands in for the Unity engine: a 4x4 matrix with columns, inverse and matrix * vector.
using System;

namespace UnityEngine {
    public struct Matrix4x4 {
        /// <summary>
        /// Values sit in one array shared by every copy of the struct, and a default value has
        /// none; a Unity matrix holds sixteen floats copied by value, all zero by default.
        /// </summary>
        private float[,] _m;

        public static Matrix4x4 identity {
            get {
                var matrix = new Matrix4x4 { _m = new float[4, 4] };
                for (int i = 0; i < 4; i++) {
                    matrix._m[i, i] = 1;
                }
                return matrix;
            }
        }

        public void SetColumn(int index, Vector4 column) {
            for (int row = 0; row < 4; row++) {
                _m[row, index] = column[row];
            }
        }

        /// <summary>
        /// Gauss-Jordan elimination with partial pivoting; a singular matrix gives zeros.
        /// </summary>
        public Matrix4x4 inverse {
            get {
                var a = (float[,]) _m.Clone();
                Matrix4x4 result = identity;
                var b = result._m;
                for (int col = 0; col < 4; col++) {
                    int pivot = col;
                    for (int row = col + 1; row < 4; row++) {
                        if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col])) {
                            pivot = row;
                        }
                    }
                    if (Math.Abs(a[pivot, col]) < 1e-12f) {
                        return new Matrix4x4 { _m = new float[4, 4] };
                    }
                    for (int k = 0; k < 4; k++) {
                        (a[col, k], a[pivot, k]) = (a[pivot, k], a[col, k]);
                        (b[col, k], b[pivot, k]) = (b[pivot, k], b[col, k]);
                    }
                    float scale = a[col, col];
                    for (int k = 0; k < 4; k++) {
                        a[col, k] /= scale;
                        b[col, k] /= scale;
                    }
                    for (int row = 0; row < 4; row++) {
                        float factor = a[row, col];
                        if (row == col || factor == 0) {
                            continue;
                        }
                        for (int k = 0; k < 4; k++) {
                            a[row, k] -= factor * a[col, k];
                            b[row, k] -= factor * b[col, k];
                        }
                    }
                }
                return result;
            }
        }

        public static Vector4 operator *(Matrix4x4 m, Vector4 v) {
            var r = new float[4];
            for (int row = 0; row < 4; row++) {
                r[row] = m._m[row, 0] * v.x + m._m[row, 1] * v.y + m._m[row, 2] * v.z + m._m[row, 3] * v.w;
            }
            return new Vector4(r[0], r[1], r[2], r[3]);
        }
    }
}
