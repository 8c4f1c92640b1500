/*
 * Holds three angles in degrees, each also converted once to radians as deg·π/180. For example,
 * 45° becomes about 0.7854 rad.
 */
using UnityEngine;

    public class IsoAngles
    {
        public float xDeg;
        public float yDeg;
        public float zDeg;
        public float xRad;
        public float yRad;
        public float zRad;

        public IsoAngles(float _x, float _y, float _z)
        {
            xDeg = _x;
            yDeg = _y;
            zDeg = _z;
            xRad = _x * Mathf.PI / 180;
            yRad = _y * Mathf.PI / 180;
            zRad = _z * Mathf.PI / 180;
        }
    }
