using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Rewired.UI.ControlMapper {

    // Support for showing Active and Inactive color and sprite states. Just struct out the OnEnable and OnSelect function to your needs.
    public interface ICustomSelectable : ICancelHandler {

        /// <summary>
        /// Extra visual state used when a selectable is disabled but highlighted, with matching
        /// sprite, colour and animation trigger.
        /// </summary>
        Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }
        /// <summary>
        /// Per-direction switches for automatic navigation.
        /// </summary>
        bool autoNavUp {get; set; } 
        bool autoNavDown { get; set; } 
        bool autoNavLeft { get; set; } 
        bool autoNavRight { get; set; }
        /// <summary>
        /// Raised from the ICancelHandler cancel path so listeners can react to a cancel on this
        /// selectable.
        /// </summary>
        event UnityAction CancelEvent;
    }
}
