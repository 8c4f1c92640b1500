using UnityEngine;

/// <summary>
/// Root component for ALL window content types.
/// </summary>
public abstract class WindowContentController : MonoBehaviour
{
    public WindowController windowController;

    protected WindowTabContent windowTabContent;
    
    public WindowTabContent WindowTabContent
    {
        get
        {
            return windowTabContent;
        }
    }

    /// <summary>
    /// Init tab content at first startup.
    /// </summary>
    /// <param name="_windowController">Parent window controller.</param>
    /// <param name="_windowTabContent">Window tab content description.</param>
    public virtual void Init(WindowController _windowController, WindowTabContent _windowTabContent)
    {
        windowController = _windowController;
        windowTabContent = _windowTabContent;
    }

    protected virtual void Start()
    {
    }
}
