/*
 * General conversion and formatting utilities with no shared state except numberFormatter. That
 * formatter is built once by the static constructor before any member of Helper is first used. The
 * string parsers and writers work in pairs: IntArrayToString with the delimited
 * ParseStringToIntArray, and BoolArrayToString with ParseStringToBoolArray. IntFromColor and
 * ColorFromInt likewise pack and unpack 8-bit RGB.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using UnityEngine;

public static class Helper
{

	public static NumberFormatInfo numberFormatter;
	static Helper() {
		Init();
	}

	private static void Init() {
		// The invariant NumberFormatInfo is read-only, so a clone is needed before the separator
		// can be set, giving "1 000 000" style grouping.
		numberFormatter = (NumberFormatInfo) CultureInfo.InvariantCulture.NumberFormat.Clone();
		numberFormatter.NumberGroupSeparator = " ";
	}




	/// <summary>
	/// Rounds away from zero once the remainder's magnitude exceeds roundNumber/3, using integer
	/// division, instead of at the halfway point. With roundNumber 10: 47 gives 50, 42 gives 40,
	/// -47 gives -50 and -42 gives -40. A roundNumber of 0 throws DivideByZeroException.
	/// </summary>
	public static int RoundTo(float number, int roundNumber) {
		int numberInt = Mathf.RoundToInt(number);
		// In C# the remainder takes the sign of numberInt, so it is negative for negative input.
		int division = numberInt % roundNumber;
		if(division!=0) {
			bool roundUp = Mathf.Abs(division)>roundNumber/3;
			if(numberInt>0) {
				if(roundUp) {
					numberInt = numberInt + (roundNumber-division);
				} else {
					numberInt = numberInt - division;
				}
			} else {
				if(roundUp) {
					// Here division is negative, so roundNumber+division is the distance to the
					// next lower multiple.
					numberInt = numberInt - (roundNumber+division);
				} else {
					numberInt = numberInt - division;
				}
			}
		}
		return numberInt;
	}
	
	//string concatenation is slow, use dictionaries only for debugging
	public static string PrintDictionary(Dictionary<string,string> dictionary) {
		string returnString = string.Empty;
		foreach(KeyValuePair<string,string> pair in dictionary) {
			returnString = returnString + pair.Key + " => " + pair.Value + "\n";
		}
		return returnString;
	}


	public static string IntToOrdinal(int num)
	{
		if (num <= 0) return num.ToString();

		// The teens 11 to 13 take "th" despite their last digit, so 111 becomes "111th" while 21
		// becomes "21st".
		switch (num % 100)
		{
		    case 11:
		    case 12:
		    case 13:
		        return num + "th";
		}
		
		switch (num % 10)
		{
		    case 1:
		        return num + "st";
		    case 2:
		        return num + "nd";
		    case 3:
		        return num + "rd";
		    default:
		        return num + "th";
		}
	} 
	
	public static string IntToRoman(int num) {
		switch(num) {
		case 1 : return "I";
		case 2 : return "II";
		case 3 : return "III";
		case 4 : return "IV";
		case 5 : return "V";
		case 6 : return "VI";
		case 7 : return "VII";
		case 8 : return "VIII";
		case 9 : return "IX";
		// Anything outside 1 to 9, including 0 and negatives, returns "X".
		default : return "X";
		}
	}

	/// <summary>
	/// The hour and minute parts are omitted when zero, but seconds always appear: 3725 gives
	/// "1h2m5s" and 3600 gives "1h0s".
	/// </summary>
	public static string SecondsToTimeString(int secs) {
		string returnString = string.Empty;
		int seconds = secs;

		int hours =  seconds/3600;
		if(hours>0) {
			returnString = returnString + hours +"h";
			seconds-=hours*3600;
		}
		
		int minutes = seconds/60;
		if(minutes>0) {
			returnString = returnString + minutes + "m";
			seconds-=minutes*60;
		}

		returnString = returnString + seconds + "s";
		
		return returnString;
	}

	/// <summary>
	/// Unlike Mathf.Lerp, t is not clamped, so values outside 0..1 extrapolate.
	/// </summary>
	public static float ULerp(float from, float to, float t)
	{
	    return from + (to - from) * t;
	}
	
	public static Vector3 ULerp(Vector3 from, Vector3 to, float t) {
		return new Vector3(from.x + (to.x - from.x)*t,from.y + (to.y - from.y)*t,from.z + (to.z - from.z)*t);
	}

	/// <summary>
	/// n of 0 or less returns 1.
	/// </summary>
	public static int NthPowerOfTwo(int n) {
		int number = 1;
		for(int i=0;i<n;i++) {
			number*=2;
		}
		return number;
	}
	
	/// <summary>
	/// Unpacks 0xRRGGBB: 65280 gives blue 0, green 1 and red 0. Bits above the low 24 all go into
	/// red.
	/// </summary>
	public static Color ColorFromInt(int colorInt) {
		float blue = ((float) (colorInt% 256))/ 255f;
		colorInt = colorInt/256;
		float green = ((float) (colorInt% 256))/ 255f;
		colorInt = colorInt/256;
		float red = ((float) colorInt )/ 255f;
		return new Color(red,green,blue);
	}
	
	public static int IntFromColor(Color color) {
		// Each channel is truncated rather than rounded, so 0.5 becomes 127.
		int result = (int) (color.r*255);
		result <<=8;
		result += (int) (color.g*255);
		result <<=8;
		result += (int) (color.b*255);
		return result;
	}
	
	
	public static string BoolArrayToString(bool[] bools) {
		System.Text.StringBuilder builder = new System.Text.StringBuilder(bools.Length);
		foreach (bool b in bools) {
			builder.Append(b.ToBit());
        }
        return builder.ToString();
    }

	public static float ProgressWithinBounds(float curr,float min, float max) {
		// Not clamped; curr 15 in 10..20 gives 0.5, and equal min and max divide by zero.
		return (curr-min)/(max-min);
	}
	
	public static bool[] ParseStringToBoolArray(string parsableString) {
		// Any character other than '1' maps to false.
		return Array.ConvertAll(parsableString.ToCharArray(),new Converter<char, bool>((char c) => c=='1'));
	}
	public static int[] ParseStringToIntArray(string parsableString) {
		// Subtracting 48, the code of '0', turns each digit character into its value; non-digits
		// give other numbers.
		return Array.ConvertAll(parsableString.ToCharArray(),new Converter<char, int>((char c) => c-48));
	}

	public static int[] ParseStringToIntArray(string parsableString, char delimiter) {
		string[] splitted = parsableString.Split(delimiter);
		// int.Parse throws FormatException on an empty piece, such as one left by a trailing
		// delimiter.
		return Array.ConvertAll(splitted,new Converter<string, int>((s) => int.Parse(s)));
	}

	public static string IntArrayToString(int[] array, char separator) {
		if(array.Length>0) {
			StringBuilder sb = new StringBuilder();
			sb.Append(array[0]);
			for(int i=1;i<array.Length;i++) {
				sb.Append(separator).Append(array[i]);
			}
			return sb.ToString();
		}
		return string.Empty;
	}

	public static List<int> GetOrderedIntList(int from, int toExclusive) {
		List<int> mapIndexList = new List<int>();
		// Returns an empty list when from is not below toExclusive.
		for(int i = from; i < toExclusive; i++) {
			mapIndexList.Add(i);
		}
		return mapIndexList;
	}

}
