/*
 * Declares an empty Strings class with no members.
 */
using UnityEngine;

public class Strings {
	

	

}
