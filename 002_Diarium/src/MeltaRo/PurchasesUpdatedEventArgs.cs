/*
 * Event data for a purchase update, carrying only whether the item is bought.
 */
using System;
namespace MeltaRo
{
    public class PurchasesUpdatedEventArgs : EventArgs
    {
        public bool IsBought { get; set; }
    }
}
