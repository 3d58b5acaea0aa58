/*
 * Checks the Mersenne Twister and xorshift generators in aeRandom against sequences worked out
 * elsewhere. It also checks that their ranged draws stay within the requested bounds, with the
 * maximum included.
 */
using aeRandom;
using Xunit;

namespace Tests.Framework
{
	public class RandomTests
	{
		[Fact]
		public void MersenneTwisterMatchesTheReferenceOutput()
		{
			// mt19937ar reference: init_by_array({0x123,0x234,0x345,0x456}) and init_genrand(5489)
			aeMTRandGenerator byArray = new aeMTRandGenerator();
			// The parameterless constructor must seed by the four-value array named in the comment
			// above, since its first three outputs are the reference ones.
			Assert.Equal(new ulong[] { 1067595299, 955945823, 477289528 }, new[] { byArray.Next(), byArray.Next(), byArray.Next() });
			aeMTRandGenerator bySeed = new aeMTRandGenerator(5489);
			Assert.Equal(3499211612UL, bySeed.Next());
			Assert.Equal(581869302UL, bySeed.Next());
		}

		[Fact]
		public void MersenneTwisterRangesStayInBounds()
		{
			aeMTRandGenerator random = new aeMTRandGenerator(1);
			// Two hundred draws from seed 1 each land inside 1 to 6 and 0.5 to 1.5, with both ends
			// allowed.
			for (int i = 0; i < 200; i++)
			{
				ulong dice = random.Range(1u, 6u);
				Assert.InRange(dice, 1UL, 6UL);
				Assert.InRange(random.Next(0.5f, 1.5f), 0.5f, 1.5f);
			}
			// With min equal to max the draw can only be that value.
			Assert.Equal(7UL, random.Next(7u, 7u));
		}

		[Fact]
		public void XorShiftGivesItsSequence()
		{
			// worked out in python with 32-bit signed ints (arithmetic right shift); a seed w starts x at (w << 16) + (w >> 16)
			aeXorShiftGenerator random = new aeXorShiftGenerator(88675123, 123456789, 362436069, 521288629);
			Assert.Equal(new[] { 597902826, 458295558, 1779455562, 663552176 }, new[] { random.Next(), random.Next(), random.Next(), random.Next() });
			aeXorShiftGenerator seeded = new aeXorShiftGenerator(12345);
			Assert.Equal(new[] { 130091321, 25184512, 12529 }, new[] { seeded.Next(), seeded.Next(), seeded.Next() });
		}

		[Fact]
		public void XorShiftRangeIncludesMax()
		{
			// Reusing the four-word seed of the sequence test makes these draws repeatable.
			aeXorShiftGenerator random = new aeXorShiftGenerator(88675123, 123456789, 362436069, 521288629);
			Assert.Equal(new[] { 1, 1, 1, 3, 5 }, new[] { random.Range(1, 6), random.Range(1, 6), random.Range(1, 6), random.Range(1, 6), random.Range(1, 6) });
			// When the first argument is above the second, Next(4, 2) returns the first one, 4.
			Assert.Equal(4, random.Next(4, 2));
		}
	}
}
