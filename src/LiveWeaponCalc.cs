/*
 * Scales a base value by weapon level for field-of-view radius, angle and height and for hit
 * value, with a separate factor table per quantity; levels 1 to 3 are defined and any other level
 * returns 0. Round rounds to a given number of decimals.
 */
using UnityEngine;

public class LiveWeaponCalc {

    static public float GetFieldViewRadius(int weaponLevel,float value){
        float fieldViewRadius=0.0f;
        switch(weaponLevel){
        case 1:
            fieldViewRadius=value;
            break;
        case 2:
            // Example: base radius 8 at level 2 gives 10, and at level 3 gives 11.2.
            fieldViewRadius=value*1.25f;
            break;
        case 3:
            fieldViewRadius=value*1.4f;
            break;
        default:
            break;
        }
        return fieldViewRadius;
    }
    static public float GetFieldViewAngle(int weaponLevel,float value){
        float fieldViewAngle=0.0f;
        switch(weaponLevel){
        case 1:
            fieldViewAngle=value;
            break;
        case 2:
            fieldViewAngle=value*1.1f;
            break;
        case 3:
            fieldViewAngle=value*1.15f;
            break;
        default:
            break;
        }
        return fieldViewAngle;
    }
    static public float GetFieldViewHeigh(int weaponLevel,float value){
        float fieldViewHeight=0.0f;
        switch(weaponLevel){
        case 1:
            fieldViewHeight=value;
            break;
        case 2:
            fieldViewHeight=value*1.2f;
            break;
        case 3:
            fieldViewHeight=value*1.3f;
            break;
        default:
            break;
        }
        return fieldViewHeight;
    }


    static public float GetHitValue(int weaponLevel,float value){
        float hitValue=0.0f;
        switch(weaponLevel){
        case 1:
            hitValue=value;
            break;
        case 2:
            hitValue=value*1.1f;
            break;
        case 3:
            hitValue=value*1.18f;
            break;
        default:
            break;
        }
        return hitValue;
    }
    /// <summary>
    /// Rounds halves away from zero by working on the magnitude: -1.25 to one place becomes
    /// Floor(12.5 + 0.5) = 13, then 1.3, then -1.3, where rounding the signed value would give
    /// -1.2.
    /// </summary>
    static public float Round(double v, int x) {
        bool isNegative = false;
        if (v < 0) {
            isNegative = true;
            v = -v;
        }
        int multi = 1;
        // An x of 0 or less leaves multi at 1, rounding to a whole number.
        for (int i = 1; i <= x; i++) {
            multi *= 10;
        }
        double result = System.Math.Floor((v * multi) + 0.5);
        v = result / multi;
        if (isNegative) {
            v = -v;
        }
        return (float)v;

    }
}
