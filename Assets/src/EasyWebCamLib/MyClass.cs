/*
 * Declares an empty class with no members or behaviour.
 */
using UnityEngine;

namespace EasyWebCamLib
{
    public class MyClass
    {
    }
}
