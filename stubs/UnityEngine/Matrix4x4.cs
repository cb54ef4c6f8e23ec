// Stand-in for the Unity engine: UnityEngine.Matrix4x4 (column-vector convention as in Unity).
namespace UnityEngine
{
	/// <summary>
	/// Keeps the sixteen entries as row-column fields, and hands inversion and products to
	/// System.Numerics by copying the rows across one for one in both directions.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; }
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4
			{
				m00 = x.x, m10 = x.y, m20 = x.z,
				m01 = y.x, m11 = y.y, m21 = y.z,
				m02 = z.x, m12 = z.y, m22 = z.z,
				m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1f
			};
		}

		System.Numerics.Matrix4x4 ToNumerics()
		{
			return new System.Numerics.Matrix4x4(m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33);
		}

		static Matrix4x4 FromNumerics(System.Numerics.Matrix4x4 n)
		{
			return new Matrix4x4
			{
				m00 = n.M11, m01 = n.M12, m02 = n.M13, m03 = n.M14,
				m10 = n.M21, m11 = n.M22, m12 = n.M23, m13 = n.M24,
				m20 = n.M31, m21 = n.M32, m22 = n.M33, m23 = n.M34,
				m30 = n.M41, m31 = n.M42, m32 = n.M43, m33 = n.M44
			};
		}

		public Matrix4x4 inverse
		{
			get
			{
				System.Numerics.Matrix4x4 inv;
				return System.Numerics.Matrix4x4.Invert(ToNumerics(), out inv) ? FromNumerics(inv) : new Matrix4x4();
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			return FromNumerics(System.Numerics.Matrix4x4.Multiply(a.ToNumerics(), b.ToNumerics()));
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			Vector3 v = MultiplyPoint3x4(p);
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			// A w of zero returns the point undivided here, while Unity divides by w without a
			// check.
			return w == 0f ? v : v / w;
		}

		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
		}
	}
}
