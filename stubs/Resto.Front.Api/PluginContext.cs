// Stand-in for the host's plug-in API (Resto.Front.Api): only what the plug-in calls.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Kitchen;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Screens;

namespace Resto.Front.Api
{
    /// <summary>
    /// A plug-in the host creates once its licence check has passed, and disposes when it stops.
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>
    /// The host's services, filled in by the host before it creates the plug-in.
    /// </summary>
    public static class PluginContext
    {
        public static ILog Log { get; set; }

        public static IOperationService Operations { get; set; }

        public static INotificationService Notifications { get; set; }
    }

    public interface ILog
    {
        void Info(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }

    public interface IOperationService
    {
        /// <summary>
        /// The order with this id, or null when the host holds none.
        /// </summary>
        IOrder TryGetOrderById(Guid orderId);

        void AddNotificationMessage(string message, string source);

        void ChangeKitchenOrderItemsProcessingStatus(IKitchenOrder kitchenOrder, IEnumerable<IKitchenOrderCookingItem> cookingItems, IEnumerable<IKitchenOrderModifierItem> modifierItems, KitchenOrderItemProcessingStatus status);
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IKitchenOrder>> KitchenOrderChanged { get; }

        /// <summary>
        /// The screen the host shows, each time it changes.
        /// </summary>
        IObservable<IScreen> ScreenChanged { get; }
    }
}
