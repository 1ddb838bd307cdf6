/*
 * Finds the chord length at a 0 to 1 position across a circle's diameter, and the chord's signed
 * offset from the centre, which is negative at or below 0.5.
 */
using UnityEngine;

public static class CustomMathFunctions
{

    //Returns chord length of a circle
    public static Vector2 CalculateChordLength(float percentage, float radius, float squareRadius)
    {
        float distanceFromSRadiusToOppositePoint = radius * (Mathf.Abs(0.5f - percentage) / 0.5f);

        float chordLength = squareRadius - (distanceFromSRadiusToOppositePoint * distanceFromSRadiusToOppositePoint);
        // Values below zero, which occur when squareRadius is less than the offset squared, clamp
        // to zero so Sqrt never gets a negative.
        float chord = 2f * Mathf.Sqrt(Mathf.Clamp(chordLength, 0, chordLength));

        if (percentage > 0.5f)
        {
            return new Vector2(chord, distanceFromSRadiusToOppositePoint);
        }
        else
        {
            return new Vector2(chord, distanceFromSRadiusToOppositePoint * -1f);
        }
    }
}
