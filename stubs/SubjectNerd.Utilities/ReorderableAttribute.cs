// Replacement for the outside asset Reorderable Inspector (not available here), written from its callers: an inspector attribute.
using UnityEngine;

namespace SubjectNerd.Utilities
{
    public class ReorderableAttribute : PropertyAttribute
    {
    }
}
