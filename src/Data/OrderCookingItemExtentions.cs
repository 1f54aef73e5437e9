/*
 * Gives a uniform view of an order cooking item, whether it is a single product item or a compound
 * item made of a primary component and an optional secondary component. Every method tests for the
 * product type first, then the compound type, and throws NotSupportedException for anything else.
 * Data that one kind lacks, such as a product on a compound item, comes back as null.
 */
using System;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Orders;

namespace Brarovo.Front.Api.WebServer.Data
{
	internal static class OrderCookingItemExtentions
	{
		/// <summary>
		/// A compound item's price is the sum of its components' prices. A primary of 4.00 and a
		/// secondary of 3.50 give 7.50; without a secondary, the price is just 4.00.
		/// </summary>
		public static Decimal GetPrice(this IOrderCookingItem item)
		{
			IOrderProductItem orderProductItem = item as IOrderProductItem;
			if (orderProductItem != null)
			{
				return orderProductItem.Price;
			}
			IOrderCompoundItem orderCompoundItem = item as IOrderCompoundItem;
			if (orderCompoundItem != null)
			{
				if (orderCompoundItem.SecondaryComponent != null)
				{
					return orderCompoundItem.PrimaryComponent.Price + orderCompoundItem.SecondaryComponent.Price;
				}
				return orderCompoundItem.PrimaryComponent.Price;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Cost follows the same rule as price: the component costs are summed for two-part
		/// compound items.
		/// </summary>
		public static Decimal GetCost(this IOrderCookingItem item)
		{
			IOrderProductItem orderProductItem = item as IOrderProductItem;
			if (orderProductItem != null)
			{
				return orderProductItem.Cost;
			}
			IOrderCompoundItem orderCompoundItem = item as IOrderCompoundItem;
			if (orderCompoundItem != null)
			{
				if (orderCompoundItem.SecondaryComponent != null)
				{
					return orderCompoundItem.PrimaryComponent.Cost + orderCompoundItem.SecondaryComponent.Cost;
				}
				return orderCompoundItem.PrimaryComponent.Cost;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		public static IProduct GetProduct(this IOrderCookingItem item)
		{
			IOrderProductItem orderProductItem = item as IOrderProductItem;
			if (orderProductItem != null)
			{
				return orderProductItem.Product;
			}
			if (item is IOrderCompoundItem)
			{
				return null;
			}
			throw new NotSupportedException();
		}

		public static string GetName(this IOrderCookingItem item)
		{
			// The size name is joined after a space, so "Soup" in size "Small" gives "Soup Small",
			// and no size leaves the bare name.
			string text = (item.Size != null) ? (" " + item.Size.Name) : string.Empty;
			IOrderProductItem orderProductItem = item as IOrderProductItem;
			if (orderProductItem != null)
			{
				return string.Format("{0}{1}", orderProductItem.Product.Name, text);
			}
			IOrderCompoundItem orderCompoundItem = item as IOrderCompoundItem;
			if (orderCompoundItem != null)
			{
				// With two components the item is named after its template; otherwise it is named
				// after its primary component's product.
				if (orderCompoundItem.SecondaryComponent != null)
				{
					return string.Format("{0}{1}", orderCompoundItem.Template.Name, text);
				}
				return string.Format("{0}{1}", orderCompoundItem.PrimaryComponent.Product.Name, text);
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Product items give their assigned modifiers, and compound items give their common
		/// modifiers instead.
		/// </summary>
		public static System.Collections.Generic.IReadOnlyList<IOrderModifierItem> GetAssignedModifiers(this IOrderCookingItem item)
		{
			IOrderProductItem orderProductItem = item as IOrderProductItem;
			if (orderProductItem != null)
			{
				return orderProductItem.AssignedModifiers;
			}
			IOrderCompoundItem orderCompoundItem = item as IOrderCompoundItem;
			if (orderCompoundItem != null)
			{
				return orderCompoundItem.CommonModifiers;
			}
			throw new NotSupportedException();
		}

		public static IOrderCompoundItemComponent GetPrimaryComponent(this IOrderCookingItem item)
		{
			if (item is IOrderProductItem)
			{
				return null;
			}
			IOrderCompoundItem orderCompoundItem = item as IOrderCompoundItem;
			if (orderCompoundItem != null)
			{
				return orderCompoundItem.PrimaryComponent;
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Returns null both for product items and for compound items that have no secondary
		/// component.
		/// </summary>
		public static IOrderCompoundItemComponent GetSecondaryComponent(this IOrderCookingItem item)
		{
			if (item is IOrderProductItem)
			{
				return null;
			}
			IOrderCompoundItem orderCompoundItem = item as IOrderCompoundItem;
			if (orderCompoundItem != null)
			{
				return orderCompoundItem.SecondaryComponent;
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Product items have no template, so they get null.
		/// </summary>
		public static ICompoundItemTemplate GetTemplate(this IOrderCookingItem item)
		{
			if (item is IOrderProductItem)
			{
				return null;
			}
			IOrderCompoundItem orderCompoundItem = item as IOrderCompoundItem;
			if (orderCompoundItem != null)
			{
				return orderCompoundItem.Template;
			}
			throw new NotSupportedException();
		}
	}
}
