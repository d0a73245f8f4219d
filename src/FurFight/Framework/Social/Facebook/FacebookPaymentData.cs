using System;
using UnityEngine;

namespace FurFight.Framework.Social.Facebook
{
    /// <summary>
    /// For more information see https://developers.facebook.com/docs/payments/implementation-guide
    /// </summary>
    public sealed class FacebookPaymentData
    {
        #region FIELDS

        /// <summary>
        /// Required. The identifier of the order (to help you reconcile transactions). In Facebook Payments, 
        /// it is the OpenGraph ID of the virtual good.
        /// </summary>
        public readonly string Product = string.Empty;

        /// <summary>
        /// Required. The action to which the invocation pertains. In Facebook Payments invocations, 
        /// the only supported action is purchaseitem.
        /// </summary>
        public readonly string Action = string.Empty;

        /// <summary>
        /// Required. The count of the number of product identifiers in the cart. In Facebook Payments, it should always equal 1.
        /// </summary>
        public readonly int Quantity = 1;

        /// <summary>
        ///  Optional. The minimum quantity the invoked buyer can select when calling FB.ui(..). 
        ///  Defaults to 1.
        /// </summary>
        public readonly int? QuantityMin;

        /// <summary>
        /// Optional. The maximum quantity the invoked buyer can select.
        /// </summary>
        public readonly int? QuantityMax;

        /// <summary>
        /// Optional. Client-side validation that the request came from a callback. Internally, 
        /// encoded as a cookie.
        /// </summary>
        public readonly string RequestId;

        /// <summary>
        /// Optional field for switching pricepoints. This is used with additional levels of parimutuel unit 
        /// pricing, so you can define multiple price ranges for an item.
        /// </summary>
        public readonly string PricepointId;

        /// <summary>
        /// Optional field for setting testing currency. This should use this format 'ABC-123-xyz', 
        /// where 'ABC' is the test ISO currency code, '123' the testing account ID and 'xyz' is 
        /// the Developer testing account ID on facebook.
        /// </summary>
        public readonly string TestCurrency = null;

        #endregion


        #region CONSTRUCTOR

        /// <summary>
        /// Defaults match the documented Facebook Payments rules: action "purchaseitem" and
        /// quantity 1. Other values are accepted as given.
        /// </summary>
        public FacebookPaymentData(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                                   string requestId = null, string pricepointId = null, string testCurrency = null)
        {
            Product = product;
            Action = action;
            Quantity = quantity;
            QuantityMin = quantityMin;
            QuantityMax = quantityMax;
            RequestId = requestId;
            PricepointId = pricepointId;
            TestCurrency = testCurrency;
        }

        #endregion
    }
}
