/*
 * Adds an editor menu item that creates a WeaponStats asset at a fixed path, saves it and selects
 * it in the Project window.
 */
using UnityEditor;
using UnityEngine;

public class CreateWeapon
{
    [MenuItem("Assets/Create/New Weapon")]
    public static void MakeWeapon()
    {
        WeaponStats asset = ScriptableObject.CreateInstance<WeaponStats>();

        AssetDatabase.CreateAsset(asset, "Assets/NewWeapon.asset");
        AssetDatabase.SaveAssets();
        EditorUtility.FocusProjectWindow();
        Selection.activeObject = asset;
    }
}
