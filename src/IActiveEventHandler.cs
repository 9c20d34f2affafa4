using System;

/// <summary>
/// Raised before an object's active state is set, with the state it is about to take.
/// </summary>
public interface IActiveEventHandler
{
    event Action<bool> onWillSetActive;
}
