/*
 * Lazily created registry, shared by all callers, mapping names to TouchButtons and answering
 * whether a named one is being touched.
 */
using System.Collections.Generic;

public class TouchManager
{
    private static TouchManager _touchManager;

    private Dictionary<string, TouchButton> _buttons;

    public static TouchManager GetTouchManager()
    {
        if (_touchManager == null)
        {
            _touchManager = new TouchManager();
        }

        return _touchManager;
    }

    private TouchManager()
    {
        _buttons = new Dictionary<string, TouchButton>();
    }

    public void RegisterButton(string name, TouchButton button)
    {
        // Registering an existing name replaces the earlier button, so the last registration wins.
        if (_buttons.ContainsKey(name))
        {
            _buttons.Remove(name);
        }
        _buttons.Add(name, button);
    }

    public bool GetButton(string name)
    {
        // Unregistered names read as not touched rather than throwing.
        return _buttons.TryGetValue(name, out TouchButton button) && button.IsTouching;
    }
}
