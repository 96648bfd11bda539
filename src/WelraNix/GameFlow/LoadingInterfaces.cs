using UnityEngine;

namespace WelraNix.GameFlow
{
/// <summary>
/// Awaitable contracts for showing and hiding a loading screen and fading.
/// </summary>
public interface ILoadingScreen
{
    GameObject gameObject { get; }
    Awaitable  Show();
    Awaitable  Hide();
}

public interface ILoadingFader
{
    Awaitable FadeOut();
    Awaitable FadeIn();
}
}
