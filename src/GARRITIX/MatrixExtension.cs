/*
 * Extension methods on Matrix4x4 that read only its upper-left 3x3 block: GetScale returns the
 * lengths of its three columns, and GetDeterminant expands that block by the rule of Sarrus.
 */
using GARRITIX;
using UnityEngine;

namespace GARRITIX
{
    public static class MatrixExtension
    {
        public static Vector3 GetScale(this Matrix4x4 mat)
        {
            return new Vector3
                (
                    Vector3.Magnitude(new Vector3(mat.m00, mat.m10, mat.m20)),
                    Vector3.Magnitude(new Vector3(mat.m01, mat.m11, mat.m21)),
                    Vector3.Magnitude(new Vector3(mat.m02, mat.m12, mat.m22))
                );
        }

        /// <summary>
        /// A negative result means the block reverses orientation, e.g. a scale of -1 on one axis;
        /// zero means the block is singular.
        /// </summary>
        public static float GetDeterminant(this Matrix4x4 mat)
        {
            return
                mat.m00 * mat.m11 * mat.m22 +
                mat.m01 * mat.m12 * mat.m20 +
                mat.m02 * mat.m10 * mat.m21 -
                mat.m02 * mat.m11 * mat.m20 -
                mat.m01 * mat.m10 * mat.m22 -
                mat.m00 * mat.m12 * mat.m21;
        }
    }
}
