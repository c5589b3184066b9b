/*
 * A marker field-validation attribute with no members of its own.
 */
using UnityEngine;
namespace Vellatix {
    public class DBFieldAttribute : FieldValidationAttribute {}
}
