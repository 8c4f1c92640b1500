using UnityEngine;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Базовый объект изометрической сцены
/// </summary>
public class IsoObject : MonoBehaviour {

    protected bool countDeltaPosTouch;
    protected Animator animator;
    // Имя глобальной переменной для аниматора
    public const string RUN_ACTION_VAR_NAME = "RunAction";

    public const int SORTORDER_DEFAULT = 1;

    protected SceneObjectState sceneObjectState;
    protected Vector2 deltaPosTouch = Vector2.zero;

    /// <summary>
    /// Установка начальных параметров объекта
    /// </summary>
    public virtual void InitFromObjectState( SceneObjectState _sceneObjectState)
    {
        sceneObjectState = _sceneObjectState;
    }

    public Vector2 IsoPos
    {
        get
        {
            return sceneObjectState.curIsoPos;
        }
    }

    /// <summary>
    /// Создение заготовки для вычисления позиции по экранным координатам
    /// </summary>
    public virtual Vector3 ZeroTilePos()
    {
        return new Vector3(0, 0, 0);
    }
    /// <summary>
    /// Получить точку появления объекта(аватарки) на поле
    /// </summary>
    /// <returns></returns>
    public virtual Vector2 GetSpawnPos()
    {
        return new Vector2(0, 0);
    }
    /// <summary>
    /// Установка порядка рисовки
    /// </summary>
    protected virtual void SetSortOrder ( GameObject _gameObject, Vector2 _pos, Vector2 _offset )
    {
        // The offset shifts the position before the order is computed, so a multi-tile object can
        // sort by a chosen tile.
        _pos += _offset;
        // Order is (lenY - y) * 1000 + (lenX - x) * 10 + 1, so lower y and then lower x draw on
        // top. Example: lenY 21, lenX 25 and position (3, 4) give 17221. Y dominates only while
        // the x range stays under 100. Results below 1 are raised to 1.
        int _sortOrder = (Singleton.Instance.workshop.GetLenY() - (int)_pos.y) * 1000 + (Singleton.Instance.workshop.GetLenX() - (int)_pos.x) * 10 + 1;
        _gameObject.GetComponent<SpriteRenderer>().sortingOrder = _sortOrder;
        if (_gameObject.GetComponent<SpriteRenderer>().sortingOrder < SORTORDER_DEFAULT) _gameObject.GetComponent<SpriteRenderer>().sortingOrder = SORTORDER_DEFAULT;
    }
    /// <summary>
    /// Вычисление позиции по изометрии с учетом смещения координат
    /// </summary>
    public Vector3 CalcPositionIsoWithZeroTileOffset ( Vector2 _pos )
    {
        return ZeroTilePos() + Singleton.Instance.isoWorld.ToScreenFromIso2 (_pos);
    }
    /// <summary>
    /// Установка позиции объекта
    /// </summary>
    public virtual void SetPositionIso ( Vector2 _pos )
    {
        // The position is stored in the state when there is one. A missing state is only logged,
        // and the object is still sorted and moved.
        if (sceneObjectState != null)
        {
            sceneObjectState.curIsoPos = _pos;
        }
        else
        {
            Debug.LogError(string.Format("Класса состояния для объекта {0}, не определен", gameObject.name));
        }
        SetSortOrder(gameObject, _pos, Vector2.zero);
        transform.position = CalcPositionIsoWithZeroTileOffset (_pos);
    }
    public virtual void SetAnimation(int _animationValue)
    {
        sceneObjectState.actionState = _animationValue;
        SetAnimation();
    }
    public virtual void SetAnimation()
    {
        SetAnimationVarInt(RUN_ACTION_VAR_NAME, sceneObjectState.actionState);
    }
    /// <summary>
    /// Проверить наличие аниматора и установить глобальную переменную
    /// </summary>
    /// <param name="_varName">Имя переменной</param>
    /// <param name="_value">Значение</param>
    protected void SetAnimationVarInt ( string _varName, int _value )
    {
        // Writes only when the value differs, and does nothing without an animator.
        if (animator && animator.GetInteger ( _varName ) != _value)
        {
            animator.SetInteger ( _varName, _value );
        }   
    }

    protected bool IsPointerOverUIObject()
    {
        return false;
    }

    public void CountDeltaPosTouch()
    {
        if ( !countDeltaPosTouch )
            return;

        Touch [] _touches = Input.touches;
        // Adds drag distance only for a single moving finger, and only while counting is on.
        if ( _touches.Length == 1 && _touches [ 0 ].phase == TouchPhase.Moved )
        {
            deltaPosTouch += _touches [ 0 ].deltaPosition;
        }
    }

    /// <summary>
    /// Нажатие на объекте
    /// </summary>
    public virtual void OnTouchDown()
    {
        // Starts counting and resets the accumulated drag.
        CountDeltaPosTouch(true);
    }
    /// <summary>
    /// Поднятие с объекта
    /// </summary>
    public virtual void OnTouchUp()
    {
        CountDeltaPosTouch(false);
    }
    /// <summary>
    /// Создать триггер для событий мобильного устройства
    /// </summary>
    public virtual bool CreateEventTriggers()
    {
        return false;
    }
    /// <summary>
    /// Включить и выключить подсчет перемещения мыши
    /// </summary>
    /// <param name="_value"></param>
    public void CountDeltaPosTouch(bool _value)
    {
        countDeltaPosTouch = _value;
        deltaPosTouch = Vector2.zero;
    }
    /// <summary>
    /// Двигали ли объект
    /// </summary>
    protected bool IsMoveTouch()
    {
        bool _result = false;
        float _camMoveSensitive = CamController.CamMoveSensitive();
        // A drag larger than the camera sensitivity on either axis counts as movement. The check
        // also stops counting and resets, so a second call returns false.
        if (Mathf.Abs(deltaPosTouch.x) > _camMoveSensitive || Math.Abs(deltaPosTouch.y) > _camMoveSensitive)
        {
            _result = true;
        }
        CountDeltaPosTouch(false);
        return _result;
    }
    protected virtual void Update()
    {
        CountDeltaPosTouch();
    }
    protected virtual void Start()
    {
        // Subclasses opt in by returning true. Pointer down then starts drag counting and pointer
        // up stops it.
        if (CreateEventTriggers())
        {
            EventTrigger _eventTrigger = gameObject.AddComponent<EventTrigger>();
            {
                EventTrigger.Entry _entry = new EventTrigger.Entry();
                _entry.eventID = EventTriggerType.PointerUp;
                _entry.callback.AddListener((e) => OnTouchUp());
                _eventTrigger.triggers.Add(_entry);
            }
            {
                EventTrigger.Entry _entry = new EventTrigger.Entry();
                _entry.eventID = EventTriggerType.PointerDown;
                _entry.callback.AddListener((e) => OnTouchDown());
                _eventTrigger.triggers.Add(_entry);
            }
        }
    }
}
