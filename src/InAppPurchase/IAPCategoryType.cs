/*
 * Whether the products of a store category are used up when bought (gold) or kept (full version).
 */
public enum IAPCategoryType
{
    Consumable,
    NonConsumable
}
