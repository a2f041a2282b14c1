/*
 * Plain record of a shop entry's prototype ID, price and tag type.
 */
using Elvaro.Proto;

internal class ShopDBItem
{
	public int protoID;
	public int price;
	public int tagType;
}
