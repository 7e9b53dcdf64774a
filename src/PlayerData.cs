/*
 * Static player state: coins start at 500, and homeName stays null until assigned.
 */
using UnityEngine;

public static class PlayerData
{
    //??????
    public static int whiteCoin = 500;
    //??ҵļҵ?????
    public static string homeName;
}
