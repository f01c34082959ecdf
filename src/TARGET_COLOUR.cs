/*
 * Three colour values with implicit values 0, 1 and 2.
 */
using UnityEngine;

public enum TARGET_COLOUR
{
    BLUE,
    GREEN,
    RED,
}
