using System;

/// <summary>
/// An animation that can be started by another one and reports its end through the callback.
/// </summary>
public interface IAnimationWithCallback
{
    void Animate(Action callback);
}
