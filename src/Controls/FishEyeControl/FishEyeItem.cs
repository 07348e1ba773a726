/*
 * Contracts for a fish-eye item and its options: an item exposes a title, a description and an
 * observable option collection whose entries each carry a settable checked and enabled state.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace BackItUp.Modules.Restore.Controls.FishEyeControl
{
    public interface IFishEyeItem
    {
        string Title { get; }
        string Description { get; }
        ObservableCollection<IFishEyeItemOption> FishEyeOptionItems { get; }
    }

    public interface IFishEyeItemOption
    {
        /// <summary>
        /// Typed as object, so callers must cast or compare it themselves.
        /// </summary>
        object ID { get; }
        Boolean IsLicenseLimited { get; }
        Boolean IsChecked { get; set; }
        Boolean IsEnabled { get; set; }
        String Title { get; }
        String Tooltip { get; }
    }
}
