/*
 * Plugin entry point. It creates the list window and the floating button on the UI thread,
 * subscribes to kitchen order changes, and forwards each non-null order to dialog.ChangeItems on
 * the UI thread. Dispose ends the subscriptions and the window's screen subscription.
 */
using System;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Kitchen;
using BeOpen.Front.UI;
using System.Reactive.Linq;
using System.Collections.Generic;

namespace ReadyItemsScreen
{
    [PluginLicenseModuleId(21016318)]
    public class ReadyItemsScreenPlugin : IFrontPlugin
    {
        /// <summary>
        /// Static so Button's constructor and MainWindow.CollectionChanged can reach the same
        /// window instances.
        /// </summary>
        public static MainWindow dialog { get; set; }

        public static Button button { get; set; }

        /// <summary>
        /// Popped in Dispose, so subscriptions end in reverse order of creation.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions = new Stack<IDisposable>();

        public ReadyItemsScreenPlugin()
        {
            try
            {
                // Both windows are built on the UI thread. OnOrderChanged queues its work behind
                // this callback, so dialog is set before the first event is handled.
                UiDispatcher.DispatcherCallback(() =>
                {
                    dialog = new MainWindow();
                    // Starts hidden; CollectionChanged or a button click shows it.
                    dialog.Hide();
                    // Created after dialog because Button's constructor copies
                    // ReadyItemsScreenPlugin.dialog.
                    button = new Button();
                    button.Visibility = System.Windows.Visibility.Visible;
                    button.SetAlertState();
                });

                subscriptions.Push(
               PluginContext.Notifications.KitchenOrderChanged.Subscribe(OnOrderChanged));
                PluginContext.Log.Info($"Initializing window");
            }
            catch(Exception ex)
            {
                PluginContext.Log.Error("\n =========================== \n" + ex.ToString());
            }
        }

        /// <summary>
        /// The try covers only reading the entity and queuing the callback. ChangeItems catches its
        /// own errors when the callback runs.
        /// </summary>
        private void OnOrderChanged(EntityChangedEventArgs<IKitchenOrder> args)
        {
            try
            {
                var order = args.Entity;
                if (order == null)
                {
                   return;
                }
                UiDispatcher.DispatcherCallback(() =>
                {
                    dialog.ChangeItems(order);
                });
            }
            catch (Exception e)
            {
                PluginContext.Log.Error("Got error in OrderChangedSubscriber", e);
            }
        }
        public void Dispose()
        {
            // Pops before disposing so a failure cannot leave an already disposed subscription on
            // the stack.
            while (subscriptions.Count > 0)
                subscriptions.Pop().Dispose();
            dialog?.Dispose();
            PluginContext.Log.Info("Disposing plugin");
        }
       
    }

}
