// Stand-in for the POS host: it does the host's part for the plug-in and no more. The real host
// creates the plug-in only once its own licence check for the plug-in's module has passed; this
// stand-in has no licence server, makes no key and starts where that check ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using ReadyItemsScreen;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Kitchen;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Screens;

namespace FrontHost
{
    internal static class Program
    {
        private static void Main()
        {
            var host = new Host();
            PluginContext.Log = host;
            PluginContext.Operations = host;
            PluginContext.Notifications = host;

            var kitchen = new Named("Горячий цех");
            var kitchenOrder = new KitchenOrder
            {
                BaseOrderId = host.CreateOrder(),
                Waiter = new Named("Анна"),
                Table = new Table { Number = 5 },
                Items = new List<IKitchenOrderCookingItem>
                {
                    new ProductItem { Amount = 2, Product = new Named("Борщ"), Kitchen = kitchen },
                    new ProductItem { Amount = 1, Product = new Named("Пельмени"), Kitchen = kitchen }
                }
            };

            var plugin = new ReadyItemsScreenPlugin();
            Console.WriteLine("Press Enter to have the kitchen finish the dishes.");
            Console.ReadLine();
            host.ChangeKitchenOrderItemsProcessingStatus(kitchenOrder, kitchenOrder.Items, Enumerable.Empty<IKitchenOrderModifierItem>(), KitchenOrderItemProcessingStatus.Done);
            Console.WriteLine("Tap a dish in the window to serve it. Press Enter to stop.");
            Console.ReadLine();
            plugin.Dispose();
        }
    }

    /// <summary>
    /// The host's services, in memory: the log and the notices go to the console.
    /// </summary>
    internal sealed class Host : ILog, IOperationService, INotificationService
    {
        private readonly Dictionary<Guid, IOrder> orders = new Dictionary<Guid, IOrder>();
        private readonly Subject<EntityChangedEventArgs<IKitchenOrder>> kitchenOrderChanged = new Subject<EntityChangedEventArgs<IKitchenOrder>>();

        /// <summary>
        /// Nothing in this stub ever pushes to this subject, so subscribers to ScreenChanged
        /// receive no screen at all, whereas the host it imitates reports each screen it shows.
        /// </summary>
        private readonly Subject<IScreen> screenChanged = new Subject<IScreen>();

        public IObservable<EntityChangedEventArgs<IKitchenOrder>> KitchenOrderChanged => kitchenOrderChanged;

        public IObservable<IScreen> ScreenChanged => screenChanged;

        public Guid CreateOrder()
        {
            var id = Guid.NewGuid();
            orders[id] = new Order();
            return id;
        }

        public IOrder TryGetOrderById(Guid orderId)
        {
            orders.TryGetValue(orderId, out var order);
            return order;
        }

        public void AddNotificationMessage(string message, string source)
        {
            Console.WriteLine($"Notice: {message} {source}");
        }

        public void ChangeKitchenOrderItemsProcessingStatus(IKitchenOrder kitchenOrder, IEnumerable<IKitchenOrderCookingItem> cookingItems, IEnumerable<IKitchenOrderModifierItem> modifierItems, KitchenOrderItemProcessingStatus status)
        {
            // This stub ignores modifierItems and accepts only cooking items built as its own
            // ProductItem, whereas the host it imitates also sets the status of the modifier items
            // it is given.
            foreach (ProductItem item in cookingItems)
                item.ProcessingStatus = status;
            kitchenOrderChanged.OnNext(new EntityChangedEventArgs<IKitchenOrder>(kitchenOrder));
        }

        public void Info(string message)
        {
            Console.WriteLine($"INFO {message}");
        }

        public void Error(string message)
        {
            Console.WriteLine($"ERROR {message}");
        }

        public void Error(string message, Exception exception)
        {
            Error($"{message} {exception}");
        }
    }

    internal sealed class Order : IOrder
    {
    }

    internal sealed class Named : IUser, IKitchen, IProduct
    {
        public Named(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    internal sealed class Table : ITable
    {
        public int Number { get; set; }
    }

    internal sealed class KitchenOrder : IKitchenOrder
    {
        public Guid BaseOrderId { get; set; }
        public IReadOnlyList<IKitchenOrderCookingItem> Items { get; set; }
        public IUser Waiter { get; set; }
        public ITable Table { get; set; }
    }

    internal sealed class ProductItem : IKitchenOrderProductItem
    {
        public Guid Id { get; } = Guid.NewGuid();
        public KitchenOrderItemProcessingStatus ProcessingStatus { get; set; }
        public IKitchen Kitchen { get; set; }
        public decimal Amount { get; set; }
        public IProduct Product { get; set; }
    }
}
