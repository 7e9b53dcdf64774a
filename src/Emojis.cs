/*
 * Declares thirteen emoji identifiers, valued zero through twelve in declaration order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
public enum Emojis
{
    华佗呆滞,
    华佗委屈,
    华佗害羞,
    华佗开心,
    华佗正常,
    华佗生气,
    张仲景委屈,
    张仲景开心,
    张仲景正常,
    张仲景生气,
    张仲景着急,
    张仲景闭眼害羞,
    兔兔
}
