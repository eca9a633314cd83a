using PriorityCharge.Contracts;
using System;

namespace PriorityCharge.Tests
{
    /// <summary>
    /// Windows toasts: counts what is shown and keeps the activation handler for a test to click.
    /// </summary>
    internal sealed class FakeToastPresenter : IToastPresenter
    {
        public int Shows;
        public Action? OnActivate;

        public void Show(string title, string message) => Shows++;
        public void RegisterOnActivate(Action onActivate) => OnActivate = onActivate;
    }
}
