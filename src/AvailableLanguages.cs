/*
 * Static display names for the two languages, English and Dutch, kept as plain strings.
 */
using UnityEngine;

public class AvailableLanguages {

	public static string ENGLISH = "English";
	public static string DUTCH = "Dutch";
}
