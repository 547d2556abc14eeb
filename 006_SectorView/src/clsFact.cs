/*
 * Turns a station or factory name into a short map symbol string. GetFactIcon strips a trailing
 * size word, folds names holding certain weapon, missile, shield or mine keywords into one
 * category word, cuts a leading race word, then looks the rest up in a switch of exact names. No
 * state is kept between calls.
 */
using System;

namespace SectorView {
	public class clsFact {
		/// <summary>
		/// Every member is static; the protected constructor leaves only subclasses able to create
		/// instances.
		/// </summary>
		protected clsFact() {
		}

		public static string GetFactIcon(string Fact) {
			string Value = "";
			string cFact = Fact;
			// The cut is taken from the original Fact: three characters for XL, two for L or M.
			// For example, "Argon Solar Power Plant M" becomes "Argon Solar Power Plant".
			cFact = (cFact.EndsWith("XL")) ? Fact.Substring(0, Fact.Length-3) : cFact;
			cFact = (cFact.EndsWith("L")) ? Fact.Substring(0,Fact.Length-2) : cFact;
			cFact = (cFact.EndsWith("M")) ? Fact.Substring(0,Fact.Length-2) : cFact;
			// Each keyword test reads the value left by the one before, so a later match overrides
			// an earlier one. Once a name is set to a category word, it stays, because those words
			// hold none of the later keywords. Matching is on upper-cased text, so case does not
			// matter here.
			cFact = (cFact.ToUpper().IndexOf("FORGE")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("MISSILE")!=-1) ? "Missile" : cFact;
			cFact = (cFact.ToUpper().IndexOf("DUMBFIRE")!=-1) ? "Missile" : cFact;
			cFact = (cFact.ToUpper().IndexOf("IMAGE")!=-1) ? "Missile" : cFact;
			cFact = (cFact.ToUpper().IndexOf("SEEKER")!=-1) ? "Missile" : cFact;
			cFact = (cFact.ToUpper().IndexOf("SHIELD")!=-1) ? "Shield" : cFact;
			// A SQUASH Mine Factory keeps its own symbol, and the PAC inside SPACE is no weapon.
			cFact = (cFact.ToUpper().IndexOf("MINE")!=-1 && cFact.ToUpper().IndexOf("SQUASH")==-1) ? "Mine" : cFact;
			cFact = (cFact.ToUpper().Replace("SPACE", "").IndexOf("PAC")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("PPC")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("PBE")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("FLAK")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("FAA")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("PSG")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("IRE")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("HEPT")!=-1) ? "Forge" : cFact;
			cFact = (cFact.ToUpper().IndexOf("WEAPONS")!=-1) ? "Forge" : cFact;
			// The prefix tests are case-sensitive and run after keyword folding, so names already
			// folded to Forge or Missile pass through unchanged. Federal and Royal cut 14 and 12
			// characters, more than the prefix itself; the others cut exactly their prefix.
			cFact = (cFact.StartsWith("Federal ")) ? cFact.Substring(14) : cFact;
			cFact = (cFact.StartsWith("Paranid ")) ? cFact.Substring(8) : cFact;
			cFact = (cFact.StartsWith("Royal ")) ? cFact.Substring(12) : cFact;
			cFact = (cFact.StartsWith("Split ")) ? cFact.Substring(6) : cFact;
			cFact = (cFact.StartsWith("Teladi ")) ? cFact.Substring(7) : cFact;
			cFact = (cFact.StartsWith("TerraCorp ")) ? cFact.Substring(10) : cFact;
			cFact = (cFact.StartsWith("Argon ")) ? cFact.Substring(6) : cFact;
			cFact = (cFact.StartsWith("Boron ")) ? cFact.Substring(6) : cFact;
			// "Free Argon ..." is not caught by the "Argon " test above, since StartsWith looks
			// only at the start.
			cFact = (cFact.StartsWith("Free Argon ")) ? cFact.Substring(11): cFact;
			// Matching is exact and case-sensitive, so "Chip plant" must arrive with a lower-case
			// p. The trailing numbers on the cases are running indices only. For example, "Argon
			// Solar Power Plant M" arrives here as "Solar Power Plant" and yields "E".
			switch (cFact) {
				case "Goner Temple": //0
					Value = "G";
					break;
				case "Shipyard": //1
				case "Wharf": //2
				case "Pier": //3
				case "Dry-dock": //4
				case "Dockyard": //5
				case "Showroom": //6
					Value = "Y";
					break;
				case "Space Equipment Dock": //7
				case "Equipment Dock": //8
				case "Installation": //9
				case "Trading Station": //10
				case "Trading Port": //11
				case "Communications Facility": //12
				case "Trading Dock": //13
				case "Research Station": //14
				case "Headquarters": //15
					Value = "O";
					break;
				case "Pirate Anarchy Port": //16
				case "Pirate Base": //17
				case "Station Debris": //18
					Value = "O";
					break;
				case "Xenon Shipyard": //19
				case "Xenon Station": //20
				case "Khaak Station": //21
					Value = "O";
					break;
				case "Forge": //22
					Value = "L";
					break;
				case "Shield": //23
					Value = "S";
					break;
				case "Mine": //24
					Value = "M";
					break;
				case "Missile": //25
					Value = "R";
					break;
				case "Solar Power Plant": //26
					Value = "E";
					break;
				case "Mobile Drilling System Factory": //27
					// This is the one symbol longer than a single character.
					Value = "()";
					break;
				case "Satellite Factory": //28
				case "Advanced Satellite Factory": //29
					Value = "i";
					break;
				case "Ammunition Factory": //30
					Value = "A";
					break;
				case "Drone Factory": //31
					Value = "D";
					break;
				case "Lasertower Factory": //32
					Value = "O";
					break;
				case "Quantum Tube Fab": //33
					Value = "T";
					break;
				case "Computer Plant": //34
					Value = "U";
					break;
				case "Chip plant": //35
					Value = "P";
					break;
				case "Crystal Fab": //36
					Value = "C";
					break;
				case "SQUASH Mine Factory": //37
					Value = "B";
					break;
				case "Weapon Component Factory": //38
					Value = "W";
					break;
				case "Rimes Fact": //39
				case "Space Jewellery": //40
				case "Bliss Place": //41
				case "Space Fuel Distillery": //42
				case "Massom Mill": //43
				case "Cahoona Bakery": //44
				case "BoFu Chemical Lab": //45
				case "Rastar Refinery": //46
				case "Soyery": //47
				case "Sun oil refinery": //48
				case "Stott Mixery": //49
					Value = "F";
					break;
				case "Dream farm": //50
				case "Snail Ranch": //51
				case "Cattle Ranch": //52
				case "Chelt Space Aquarium": //53
				case "Flower Farm": //54
				case "Wheat Farm": //55
				case "Plankton Farm": //56
				case "Scruffin Farm": //57
				case "Soyfarm": //58
				case "Teladianium foundry": //59
				case "Bio Gas Factory": //60
					Value = "N";
					break;
				// Any name not listed, an empty string included, yields "?".
				default:
					Value = "?";
					break;
			}
			return Value;
		}

		/// <summary>
		/// Returns 0 for every name; the argument is not read.
		/// </summary>
		public static int GetFactTicks(string Fact) {
			return 0;
		}
	}
}
