// Stand-in for the host's plug-in API (Resto.Front.Api): only the data the plug-in reads.
using System;
using System.Collections.Generic;

namespace Resto.Front.Api.Data.Common
{
    public class EntityChangedEventArgs<T>
    {
        public EntityChangedEventArgs(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; }
    }

    public interface IUser
    {
        string Name { get; }
    }

    public interface ITable
    {
        int Number { get; }
    }

    public interface IProduct
    {
        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Kitchen
{
    using Resto.Front.Api.Data.Common;

    public interface IKitchenOrder
    {
        Guid BaseOrderId { get; }

        IReadOnlyList<IKitchenOrderCookingItem> Items { get; }

        IUser Waiter { get; }

        ITable Table { get; }
    }

    public interface IKitchen
    {
        string Name { get; }
    }

    public interface IKitchenOrderCookingItem
    {
        Guid Id { get; }

        KitchenOrderItemProcessingStatus ProcessingStatus { get; }

        IKitchen Kitchen { get; }
    }

    public interface IKitchenOrderProductItem : IKitchenOrderCookingItem
    {
        decimal Amount { get; }

        IProduct Product { get; }
    }

    public interface IKitchenOrderModifierItem
    {
    }

    public enum KitchenOrderItemProcessingStatus
    {
        Processing,
        Done,
        Served
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder
    {
    }
}

namespace Resto.Front.Api.Data.Screens
{
    public interface IScreen
    {
    }

    /// <summary>
    /// A screen that shows an open order.
    /// </summary>
    public interface IScreenWithOrder : IScreen
    {
    }
}
