// Stand-in for UnityEngine's Random (the engine can't be had here): a seedable xorshift generator, same sequence every run.
namespace UnityEngine
{
	public static class Random
	{
		static int _seed;
		static uint _s0, _s1, _s2, _s3;

		static Random() { seed = 0; }

		/// <summary>Setting it restarts the sequence; the start of each run uses seed 0.</summary>
		public static int seed
		{
			get => _seed;
			set
			{
				_seed = value;
				uint s = (uint)value;
				_s0 = Mix(ref s); _s1 = Mix(ref s); _s2 = Mix(ref s); _s3 = Mix(ref s);
			}
		}

		// Spreads the seed over the state words (never all zero).
		static uint Mix(ref uint s)
		{
			s += 0x9E3779B9u;
			uint z = s;
			z = (z ^ (z >> 16)) * 0x85EBCA6Bu;
			z = (z ^ (z >> 13)) * 0xC2B2AE35u;
			return (z ^ (z >> 16)) | 1u;
		}

		static uint Next()
		{
			uint t = _s0 ^ (_s0 << 11);
			_s0 = _s1; _s1 = _s2; _s2 = _s3;
			_s3 = _s3 ^ (_s3 >> 19) ^ t ^ (t >> 8);
			return _s3;
		}

		/// <summary>Float in [0, 1], both ends included.</summary>
		public static float value => (float)((double)Next() / uint.MaxValue);

		/// <summary>Float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) => min + (max - min) * value;

		/// <summary>Integer in [min, max): max excluded; min when the range is empty.</summary>
		public static int Range(int min, int max) => max <= min ? min : min + (int)(Next() % (uint)(max - min));

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do p = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1); while (p.sqrMagnitude > 1f);
				return p;
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 p;
				do p = new Vector2(value * 2 - 1, value * 2 - 1); while (p.sqrMagnitude > 1f);
				return p;
			}
		}
	}
}
