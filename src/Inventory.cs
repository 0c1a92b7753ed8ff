/*
 * Three empty classes; Inventory_Scene derives from Inventory, while Inventory_Player derives from
 * nothing.
 */
using UnityEngine;

public class Inventory
{

}

public class Inventory_Scene: Inventory
{

}

public class Inventory_Player
{

}
