/*
 * Precomputes sines and cosines of the x and y angles, and of their negatives, once per IsoAngles,
 * so that coordinate conversions avoid repeated trigonometry calls.
 */
using UnityEngine;

    public class IsoCashe
    {
        public float cosY;
        public float cosX;
        public float sinY;
        public float sinX;
        public float cosY_div_sinY;
        public float dividerX;
        public float minusCosY;
        public float minusCosX;
        public float minusSinY;
        public float minusSinX;
        public IsoCashe(IsoAngles _angles)
        {
            cosY = Mathf.Cos(_angles.yRad);
            cosX = Mathf.Cos(_angles.xRad);
            sinY = Mathf.Sin(_angles.yRad);
            sinX = Mathf.Sin(_angles.xRad);
            // These two divide by sinY, so they are finite only while the y angle gives a non-zero
            // sine. At 45°, cosY_div_sinY ≈ 1 and dividerX = 1/sinY ≈ 1.4142.
            cosY_div_sinY = cosY / sinY;
            dividerX = cosY * cosY / sinY + sinY;
            minusCosY = Mathf.Cos(-_angles.yRad);
            minusCosX = Mathf.Cos(-_angles.xRad);
            minusSinY = Mathf.Sin(-_angles.yRad);
            minusSinX = Mathf.Sin(-_angles.xRad);
        }
    }
