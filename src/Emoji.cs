/*
 * Declares thirteen emoji symbols as an enum with zero-based values.
 */
using UnityEngine;

public enum Emoji { Feather, House, Star, Circle, Triangle, Square, Airplane, BrokenHearth, Hearth, ThumbUp, ThumbDown, SmileyHappy, SimleySad }
