namespace Brarovo.Front.Api.WebServer.Data
{
    /// <summary>
    /// Тип заказа с точки зрения доставки.
    /// </summary>
    public enum OrderServiceTypes
    {
        /// <summary>
        /// Обычный тип заказа.
        /// </summary>
        Common,

        /// <summary>
        /// Доставка курьером.
        /// </summary>
        DeliveryByCourier,

        /// <summary>
        /// Доставка самовывоз
        /// </summary>
        DeliveryByClient,

        /// <summary>
        /// Тип заказа не задан.
        /// </summary>
        None
    }
}
