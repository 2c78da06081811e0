/*
 * Delegate type for a parameterless function that produces an IJsonWrapper.
 */
using UnityEngine;

namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory();
}
