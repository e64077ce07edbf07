/*
 * Holds a value together with a double proportion attached to it.
 */
using UnityEngine;

public class ProportionValue<T> 
{
    public double _Proportion { get; set; }

    public T _Value { get; set; }
}

public static class ProportionValue
{
    public static ProportionValue<T> Create<T>(double proportion, T value)
    {
        return new ProportionValue<T> { _Proportion = proportion, _Value = value };
    }
}
