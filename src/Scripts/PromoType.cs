/*
 * Promotion kinds, each tagged with a Description that names its category: bonus, unlock, swap or
 * multiplier.
 */
using UnityEngine;
using System.ComponentModel;

public enum PromoType
{
    [DescriptionAttribute("bonus")]
    Studs,
    [DescriptionAttribute("bonus")]
    Parts,
    [DescriptionAttribute("unlock")]
    Vehicle,
    [DescriptionAttribute("unlock")]
    Building,
	[DescriptionAttribute("unlock")]
    Minifig,
    [DescriptionAttribute("unlock")]
    Prop,
    [DescriptionAttribute("swap")]
    Special,
    [DescriptionAttribute("multiplier")]
    Multiplier,
    [DescriptionAttribute("unlock")]
    SpecialBuilding,
    /// <summary>
    /// Hide is the only value with no Description.
    /// </summary>
    Hide,
}
