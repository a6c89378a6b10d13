/*
 * The store products' content: a product id is a ProductName and gives that many gold.
 */
using System;

namespace Common
{
    public class IAPConfig
    {
        //产品给的金币, -1 未知产品
        public int GetBuyNumByProduct_ID(string id)
        {
            if (string.IsNullOrEmpty(id) || !Enum.IsDefined(typeof(ProductName), id))
                return -1;
            return (int)Enum.Parse(typeof(ProductName), id);
        }
    }
}
