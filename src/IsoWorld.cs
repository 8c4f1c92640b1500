/*
 * Converts between iso grid coordinates and world-space screen positions. Both directions use one
 * rotation about the y angle, whose trig values are cached at construction, plus a vertical squash
 * of ISO_Y_FACTOR and an overall scale of ISO_FACTOR_DEFAULT. FromScreenToIso undoes
 * ToScreenFromIso step by step in reverse order. GetIsoScreenCenter uses it to find which tile
 * sits at the middle of the camera view.
 */
using UnityEngine;

public class IsoWorld
{
    #region consts
    public const float ISO_Y_FACTOR = 0.6f;
    public const float ISO_FACTOR_DEFAULT = 2.834f;
    public const float XDeg = -37;
    public const float YDeg = 45;
    public const int SMALL_TITLE_WIDTH = 50;
    public const int SMALL_TITLE_HEIGHT = 30;
    #endregion consts

    private IsoAngles angles;
    private IsoCashe cache;
    public IsoWorld(float _x, float _y, float _z)
    {
        angles = new IsoAngles(_x, _y, _z);
        cache = new IsoCashe(angles);
    }
    public IsoWorld(Vector3 _vector)
    {
        angles = new IsoAngles(_vector.x, _vector.y, _vector.z);
        cache = new IsoCashe(angles);
    }
    /// <summary>
    /// Получить изометрический координат по экранным координатам
    /// </summary>
    public Vector3 FromScreenToIso(Vector3 _screenPos)
    {
        Vector3 _result;
        _result = new Vector3();
        // The reverse steps are to undo the scale, undo the vertical squash, and then rotate by
        // the negative angle. The z of the result stays 0.
        _screenPos.x = _screenPos.x * ISO_FACTOR_DEFAULT;
        _screenPos.y = _screenPos.y * ISO_FACTOR_DEFAULT;
        _screenPos.y = _screenPos.y / ISO_Y_FACTOR;
        _result.x = (_screenPos.x * cache.minusCosY) - (_screenPos.y * cache.minusSinY);
        _result.y = (_screenPos.x * cache.minusSinY) + (_screenPos.y * cache.minusCosY);
        return _result;
    }

    /// <summary>
    /// Получить экранные координаты по изометрическим координатам
    /// </summary>
    public Vector3 ToScreenFromIso(float _x, float _y, float _z)
    {
        // Rotate, squash the y value, then scale down. With a y angle of 45°, iso (1,0) becomes
        // (0.7071, 0.4243) and then about (0.2495, 0.1497). The z of the result always comes from
        // DefaultZValue.
        float _newX = _x * cache.cosY - _y * cache.sinY;
        float _newY = _x * cache.sinY + _y * cache.cosY;
        _newY *= ISO_Y_FACTOR;

        _newX /= ISO_FACTOR_DEFAULT;
        _newY /= ISO_FACTOR_DEFAULT;

        return new Vector3(_newX, _newY, Singleton.Instance.DefaultZValue);
    }
    /// <summary>
    /// Получить экранные координаты по изометрическим координатам
    /// </summary>
    public Vector3 ToScreenFromIso2(Vector2 _vector)
    {
        return ToScreenFromIso(_vector.x, _vector.y, Singleton.Instance.DefaultZValue);
    }

    public Vector3 GetIsoScreenCenter(Vector3 _objectOffset, bool _roundPos = true)
    {
        // The camera's pixel centre is turned into a world point. Subtracting the object offset
        // and converting the result gives the iso position under the screen centre. Rounding then
        // snaps it to whole tile coordinates.
        Vector3 _screenPoint = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, Singleton.Instance.DefaultZValue));
        _screenPoint -= _objectOffset;
        Vector3 _resultPos = FromScreenToIso(_screenPoint);
        if (_roundPos)
        {
            _resultPos.x = Mathf.Round(_resultPos.x);
            _resultPos.y = Mathf.Round(_resultPos.y);
            _resultPos.z = Mathf.Round(_resultPos.z);
        }
        return _resultPos;
    }
}
