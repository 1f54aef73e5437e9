/*
 * Gives a uniform view of a kitchen order cooking item, whether it is a single product item or a
 * compound item made of a primary component and an optional secondary component. Each method tests
 * for the product type first, then the compound type, and throws NotSupportedException for any
 * other implementation. Data that one kind lacks comes back as null: a compound item has no
 * product, and a product item has no components or template.
 */
using System;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Kitchen;

namespace Brarovo.Front.Api.WebServer.Data
{
	internal static class KitchenOrderCookingItemExtentions
	{
		/// <summary>
		/// A product item reports its own amount. A compound item sums its components, so a primary
		/// of 0.5 plus a secondary of 0.5 gives 1.0; with no secondary, only the primary amount is
		/// returned.
		/// </summary>
		public static Decimal GetAmount(this IKitchenOrderCookingItem kitchenItem)
		{
			// Only this method checks for null. In the other methods a null item fails both type
			// tests and ends in NotSupportedException. GetName is the exception: it reads Size
			// first and so throws NullReferenceException.
			if (kitchenItem == null)
			{
				throw new ArgumentNullException("kitchenItem");
			}
			IKitchenOrderProductItem kitchenOrderProductItem = kitchenItem as IKitchenOrderProductItem;
			if (kitchenOrderProductItem != null)
			{
				return kitchenOrderProductItem.Amount;
			}
			IKitchenOrderCompoundItem kitchenOrderCompoundItem = kitchenItem as IKitchenOrderCompoundItem;
			if (kitchenOrderCompoundItem != null)
			{
				if (kitchenOrderCompoundItem.SecondaryComponent != null)
				{
					return kitchenOrderCompoundItem.PrimaryComponent.Amount + kitchenOrderCompoundItem.SecondaryComponent.Amount;
				}
				return kitchenOrderCompoundItem.PrimaryComponent.Amount;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public static IProduct GetProduct(this IKitchenOrderCookingItem item)
		{
			IKitchenOrderProductItem kitchenOrderProductItem = item as IKitchenOrderProductItem;
			if (kitchenOrderProductItem != null)
			{
				return kitchenOrderProductItem.Product;
			}
			if (item is IKitchenOrderCompoundItem)
			{
				return null;
			}
			throw new NotSupportedException();
		}

		public static string GetName(this IKitchenOrderCookingItem item)
		{
			// The size name is appended after a space, so "Latte" with size "Large" becomes "Latte
			// Large". With no size, nothing is added.
			string text = (item.Size != null) ? (" " + item.Size.Name) : string.Empty;
			IKitchenOrderProductItem kitchenOrderProductItem = item as IKitchenOrderProductItem;
			if (kitchenOrderProductItem != null)
			{
				return string.Format("{0}{1}", kitchenOrderProductItem.Product.Name, text);
			}
			IKitchenOrderCompoundItem kitchenOrderCompoundItem = item as IKitchenOrderCompoundItem;
			if (kitchenOrderCompoundItem != null)
			{
				// A two-part compound item is named after its template, and a single-component one
				// takes its primary product's name. Both get the size suffix.
				if (kitchenOrderCompoundItem.SecondaryComponent != null)
				{
					return string.Format("{0}{1}", kitchenOrderCompoundItem.Template.Name, text);
				}
				return string.Format("{0}{1}", kitchenOrderCompoundItem.PrimaryComponent.Product.Name, text);
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public static System.Collections.Generic.IReadOnlyList<IKitchenOrderModifierItem> GetModifiers(this IKitchenOrderCookingItem item)
		{
			IKitchenOrderProductItem kitchenOrderProductItem = item as IKitchenOrderProductItem;
			if (kitchenOrderProductItem != null)
			{
				return kitchenOrderProductItem.Modifiers;
			}
			IKitchenOrderCompoundItem kitchenOrderCompoundItem = item as IKitchenOrderCompoundItem;
			if (kitchenOrderCompoundItem != null)
			{
				// Compound items return their CommonModifiers list in place of a product's
				// modifiers.
				return kitchenOrderCompoundItem.CommonModifiers;
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// This method and the two after it return null for product items, which have no components
		/// or template.
		/// </summary>
		public static IKitchenOrderCompoundItemComponent GetPrimaryComponent(this IKitchenOrderCookingItem item)
		{
			if (item is IKitchenOrderProductItem)
			{
				return null;
			}
			IKitchenOrderCompoundItem kitchenOrderCompoundItem = item as IKitchenOrderCompoundItem;
			if (kitchenOrderCompoundItem != null)
			{
				return kitchenOrderCompoundItem.PrimaryComponent;
			}
			throw new NotSupportedException();
		}

		public static IKitchenOrderCompoundItemComponent GetSecondaryComponent(this IKitchenOrderCookingItem item)
		{
			if (item is IKitchenOrderProductItem)
			{
				return null;
			}
			IKitchenOrderCompoundItem kitchenOrderCompoundItem = item as IKitchenOrderCompoundItem;
			if (kitchenOrderCompoundItem != null)
			{
				return kitchenOrderCompoundItem.SecondaryComponent;
			}
			throw new NotSupportedException();
		}

		public static ICompoundItemTemplate GetTemplate(this IKitchenOrderCookingItem item)
		{
			if (item is IKitchenOrderProductItem)
			{
				return null;
			}
			IKitchenOrderCompoundItem kitchenOrderCompoundItem = item as IKitchenOrderCompoundItem;
			if (kitchenOrderCompoundItem != null)
			{
				return kitchenOrderCompoundItem.Template;
			}
			throw new NotSupportedException();
		}
	}
}
