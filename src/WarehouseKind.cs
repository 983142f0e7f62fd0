/*
 * Warehouse tabs numbered 0 to 5, with Gift and Valuable following the four item kinds.
 */
using System;

public enum WarehouseKind : int
{
	Crop		= 0,
	Object		= 1,
	Avatar		= 2,
	Item		= 3,
	Gift		= 4,
	Valuable	= 5,
}
