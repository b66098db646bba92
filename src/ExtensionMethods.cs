/*
 * Adds a Refresh extension that makes a UI element's dispatcher run its pending higher-priority
 * work, such as rendering.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LicenseManager
{
    public static class ExtensionMethods
    {
        public static void Refresh(this UIElement uiElement)
        {
            // The synchronous Invoke of a do-nothing delegate at Background priority returns only
            // after queued higher-priority operations have run.
            uiElement.Dispatcher.Invoke(DispatcherPriority.Background, EmptyDelegate);
        }
        static Action EmptyDelegate = delegate() { };
    }
}
