using ArabicSupport;
using Xunit;

namespace Tests
{
	public class ArabicFixerTests
	{
		[Fact]
		public void LettersTakeContextualFormsAndLineIsReversed ()
		{
			// beh initial, yeh medial, teh final, drawn right to left.
			Assert.Equal ("\uFE96\uFEF4\uFE91", ArabicFixer.Fix ("بيت", true, false));
			// alef and reh join only to the letter before them.
			Assert.Equal ("\uFEAE\uFEE3\uFE8E\uFEBB\uFE80", ArabicFixer.Fix ("ءصامر", true, false));
		}

		[Fact]
		public void LamAlefBecomesLigature ()
		{
			Assert.Equal ("\uFEFB", ArabicFixer.Fix ("لا", true, false));
			Assert.Equal ("\uFEE1\uFEFC\uFEB3", ArabicFixer.Fix ("سلام", true, false));
		}

		[Fact]
		public void TashkeelAndDigits ()
		{
			// Tashkeel stays after its own letter when the second argument is true, and is dropped
			// when it is false.
			Assert.Equal ("\uFE96\uFEF4\uFE91\u064E", ArabicFixer.Fix ("بَيت", true, false));
			Assert.Equal ("\uFE96\uFEF4\uFE91", ArabicFixer.Fix ("بَيت", false, false));
			// The third argument turns digits into Arabic-Indic ones, and a number keeps its own
			// order inside the reversed line.
			Assert.Equal ("\u0661\u0662 \uFEE2\uFED7\uFEAD", ArabicFixer.Fix ("رقم 12", true, true));
			Assert.Equal ("12 \uFEE2\uFED7\uFEAD", ArabicFixer.Fix ("رقم 12", true, false));
		}
	}
}
