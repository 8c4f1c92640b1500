/*
 * Base panel whose UpdateInfo does nothing; subclasses override it to refresh their contents.
 */
using UnityEngine;

public class ContentPanelController : MonoBehaviour
{
    public virtual void UpdateInfo()
    {

    }
}
