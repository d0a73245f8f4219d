/*
 * Gives each region its own bit so several can combine in one value.
 */
using System;

[Flags]
public enum CloudRegionFlag
{
    eu = 1,
    us = 2,
    asia = 4,
    jp = 8,
    au = 16
}
