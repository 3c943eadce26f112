// Stand-in for the ArabicSupport plug-in (Arabic text shaping for Unity UI), written here because
// no package does it. Unity's text renderer draws left to right and knows nothing of Arabic joining,
// so every Arabic string goes through ArabicFixer.Fix first: letters are replaced by their contextual
// presentation forms (isolated / initial / medial / final, lam-alef ligatures), and each line is
// put in visual order, with Latin letters, digits, {0} placeholders and <tags> kept readable.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
	public class ArabicFixer
	{
		const int TEXT = 0, TAG = 1, PLACEHOLDER = 2, RUN = 3;	// token kinds
		const int NEUTRAL = 0, LTR = 1, RTL = 2;					// token directions

		class Token
		{
			public string s;
			public int kind;
			public Token (string _s, int _kind) { s = _s; kind = _kind; }
		}

		// Isolated presentation form (Forms-B) of U+0621..U+064A, 0 = none; final = +1, initial = +2, medial = +3.
		static readonly ushort[] forms = {
			0xFE80, 0xFE81, 0xFE83, 0xFE85, 0xFE87, 0xFE89, 0xFE8D, 0xFE8F,	// 0621-0628
			0xFE93, 0xFE95, 0xFE99, 0xFE9D, 0xFEA1, 0xFEA5, 0xFEA9, 0xFEAB,	// 0629-0630
			0xFEAD, 0xFEAF, 0xFEB1, 0xFEB5, 0xFEB9, 0xFEBD, 0xFEC1, 0xFEC5,	// 0631-0638
			0xFEC9, 0xFECD, 0, 0, 0, 0, 0, 0,									// 0639-0640
			0xFED1, 0xFED5, 0xFED9, 0xFEDD, 0xFEE1, 0xFEE5, 0xFEE9, 0xFEED,	// 0641-0648
			0xFEEF, 0xFEF1														// 0649-064A
		};

		// Persian / Urdu extras (Presentation Forms-A): peh, tcheh, jeh, keheh, gaf, farsi yeh.
		static readonly Dictionary<char, int> extraForms = new Dictionary<char, int> {
			{ '\u067E', 0xFB56 }, { '\u0686', 0xFB7A }, { '\u0698', 0xFB8A },
			{ '\u06A9', 0xFB8E }, { '\u06AF', 0xFB92 }, { '\u06CC', 0xFBFC }
		};

		// Letters that join only to the preceding letter (they break the chain after them).
		const string rightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649\u0698";
		const string mirrored = "()[]{}<>\u00AB\u00BB";

		public static string Fix (string _text, bool _showTashkeel, bool _useHinduNumbers)
		{
			if (string.IsNullOrEmpty (_text))
				return _text;
			string[] lines = _text.Split ('\n');
			for (int i = 0; i < lines.Length; i++) {
				bool cr = lines [i].EndsWith ("\r");
				string line = cr ? lines [i].Substring (0, lines [i].Length - 1) : lines [i];
				lines [i] = fixLine (line, _showTashkeel, _useHinduNumbers) + (cr ? "\r" : "");
			}
			return string.Join ("\n", lines);
		}

		static string fixLine (string _line, bool _showTashkeel, bool _useHinduNumbers)
		{
			// 1. Tokens: <tags>, {placeholders}, single characters (surrogate pairs kept whole).
			List<Token> tokens = new List<Token> ();
			for (int i = 0; i < _line.Length; i++) {
				char c = _line [i];
				int close = c == '<' ? _line.IndexOf ('>', i + 1) : c == '{' ? _line.IndexOf ('}', i + 1) : -1;
				if (close > i + 1) {
					tokens.Add (new Token (_line.Substring (i, close - i + 1), c == '<' ? TAG : PLACEHOLDER));
					i = close;
					continue;
				}
				if (!_showTashkeel && isTashkeel (c))
					continue;
				int len = char.IsHighSurrogate (c) && i + 1 < _line.Length ? 2 : 1;
				tokens.Add (new Token (_line.Substring (i, len), TEXT));
				i += len - 1;
			}

			// 2. Shaping, looking at the original letters (tashkeel and tags are transparent for joining).
			char[] bases = new char[tokens.Count];
			for (int i = 0; i < tokens.Count; i++)
				bases [i] = tokens [i].kind == TEXT ? tokens [i].s [0] : '\0';
			for (int i = 0; i < tokens.Count; i++) {
				int iso = isolatedForm (bases [i]);
				if (iso == 0)
					continue;
				int p = neighbour (tokens, bases, i, -1), n = neighbour (tokens, bases, i, 1);
				bool joinPrev = p >= 0 && joinsNext (bases [p]) && joinsPrev (bases [i]);
				int lamAlef = bases [i] == '\u0644' && n >= 0 ? lamAlefForm (bases [n]) : 0;
				if (lamAlef != 0) {
					tokens [i].s = ((char) (lamAlef + (joinPrev ? 1 : 0))).ToString ();
					tokens [n].s = "";
					i = n;
					continue;
				}
				bool joinNext = n >= 0 && joinsNext (bases [i]) && joinsPrev (bases [n]);
				tokens [i].s = ((char) (iso + (joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0)))).ToString ();
			}

			// 3. Marks stick to their letter; joiners and merged alefs go; digits become Hindu digits if asked.
			List<Token> clusters = new List<Token> ();
			foreach (Token t in tokens) {
				if (t.kind == TEXT && (t.s.Length == 0 || t.s == "\u200C" || t.s == "\u200D"))
					continue;
				Token last = clusters.Count > 0 ? clusters [clusters.Count - 1] : null;
				if (t.kind == TEXT && isMark (t.s [0]) && last != null && last.kind == TEXT) {
					last.s += t.s;
					continue;
				}
				if (t.kind == TEXT && _useHinduNumbers && t.s [0] >= '0' && t.s [0] <= '9')
					t.s = ((char) (t.s [0] - '0' + 0x0660)).ToString ();
				clusters.Add (t);
			}

			// 4. Visual order: left-to-right runs (Latin, digits, placeholders, with what lies between them)
			// become single segments, everything else is laid out right to left.
			List<Token> segments = new List<Token> ();
			int lastRunEnd = -1;
			for (int i = 0; i < clusters.Count; i++) {
				if (direction (clusters [i]) != LTR) {
					segments.Add (clusters [i]);
					continue;
				}
				int start = i, end = i;
				for (int j = i + 1; j < clusters.Count && direction (clusters [j]) != RTL; j++)
					if (direction (clusters [j]) == LTR)
						end = j;
				if (end + 1 < clusters.Count && clusters [end + 1].s == "%")
					end++;
				// Keep <tag>..</tag> pairs balanced inside the run.
				int open = 0, unopened = 0;
				for (int k = start; k <= end; k++)
					if (clusters [k].kind == TAG) {
						if (!isClosingTag (clusters [k]))
							open++;
						else if (open > 0)
							open--;
						else
							unopened++;
					}
				for (; open > 0 && end + 1 < clusters.Count && isClosingTag (clusters [end + 1]); open--)
					end++;
				for (; unopened > 0 && start - 1 > lastRunEnd && clusters [start - 1].kind == TAG && !isClosingTag (clusters [start - 1]); unopened--) {
					start--;
					segments.RemoveAt (segments.Count - 1);
				}
				StringBuilder run = new StringBuilder ();
				for (int k = start; k <= end; k++)
					run.Append (clusters [k].s);
				segments.Add (new Token (run.ToString (), RUN));
				lastRunEnd = i = end;
			}
			segments.Reverse ();

			// 5. In the reversed flow, brackets are mirrored and each </tag> .. <tag> pair swaps back.
			Stack<int> closing = new Stack<int> ();
			StringBuilder result = new StringBuilder ();
			for (int k = 0; k < segments.Count; k++) {
				Token t = segments [k];
				if (t.kind == TAG) {
					if (isClosingTag (t))
						closing.Push (k);
					else if (closing.Count > 0) {
						Token other = segments [closing.Pop ()];
						string s = other.s;
						other.s = t.s;
						t.s = s;
					}
				} else if (t.kind == TEXT && t.s.Length == 1 && mirrored.IndexOf (t.s [0]) >= 0)
					t.s = mirrored [mirrored.IndexOf (t.s [0]) ^ 1].ToString ();
			}
			foreach (Token t in segments)
				result.Append (t.s);
			return result.ToString ();
		}

		static int isolatedForm (char _c)
		{
			if (_c >= '\u0621' && _c <= '\u064A')
				return forms [_c - 0x0621];
			int form;
			return extraForms.TryGetValue (_c, out form) ? form : 0;
		}

		static bool joinsPrev (char _c)
		{
			return _c == '\u0640' || _c == '\u200D' || (_c != '\u0621' && isolatedForm (_c) != 0);
		}

		static bool joinsNext (char _c)
		{
			return joinsPrev (_c) && rightJoining.IndexOf (_c) < 0;
		}

		static int lamAlefForm (char _alef)
		{
			switch (_alef) {
			case '\u0622': return 0xFEF5;
			case '\u0623': return 0xFEF7;
			case '\u0625': return 0xFEF9;
			case '\u0627': return 0xFEFB;
			default: return 0;
			}
		}

		static bool isTashkeel (char _c)
		{
			return (_c >= '\u064B' && _c <= '\u065F') || _c == '\u0670' || (_c >= '\u0610' && _c <= '\u061A')
				|| (_c >= '\u06D6' && _c <= '\u06ED' && _c != '\u06DD' && _c != '\u06DE' && _c != '\u06E5' && _c != '\u06E6' && _c != '\u06E9');
		}

		static bool isMark (char _c)
		{
			return isTashkeel (_c) || char.GetUnicodeCategory (_c) == System.Globalization.UnicodeCategory.NonSpacingMark;
		}

		// Nearest token in direction _step that takes part in joining (skips tashkeel and tags), or -1.
		static int neighbour (List<Token> _tokens, char[] _bases, int _i, int _step)
		{
			for (int j = _i + _step; j >= 0 && j < _tokens.Count; j += _step)
				if (_tokens [j].kind != TAG && !isTashkeel (_bases [j]))
					return j;
			return -1;
		}

		static bool isClosingTag (Token _t)
		{
			return _t.kind == TAG && _t.s.StartsWith ("</");
		}

		static int direction (Token _t)
		{
			if (_t.kind == PLACEHOLDER)
				return LTR;
			if (_t.kind != TEXT)
				return NEUTRAL;
			char c = _t.s [0];
			if ((c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9'))
				return LTR;
			if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFC'))
				return RTL;
			return char.IsLetterOrDigit (c) ? LTR : NEUTRAL;
		}
	}
}
