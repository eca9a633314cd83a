/*
 * Shows a two-line toast built from resource strings and routes toast activation to a
 * caller-supplied action.
 */
using PriorityCharge.Contracts;
using PriorityCharge.Properties;
using Microsoft.Toolkit.Uwp.Notifications;
using System;

namespace PriorityCharge.Models
{
    internal class ToastPresenter : IToastPresenter
    {
        public void RegisterOnActivate(Action onActivate)
        {
            // Each call adds another handler, so registering twice runs the action twice; the
            // activation arguments are ignored.
            ToastNotificationManagerCompat.OnActivated += toastArgs =>
            {
                onActivate?.Invoke();
            };
        }

        public void Show(string title, string message)
        {
            new ToastContentBuilder()
                .AddText(Resource.PriorityChargeToast_Title)
                .AddText(Resource.PriorityChargeToast_Message)
                .Show();
        }
    }
}
