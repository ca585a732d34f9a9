using System;

namespace BediaNV
{
    /// <summary>
    /// One menu entry: its title, the folder or file it stands for, and its kind.
    /// </summary>
    public class BediaItem
    {
        /// <summary>
        /// What an entry opens: a folder's menu, a media file to play, or the advanced settings.
        /// </summary>
        public enum ItemTypes { Folder, Media, Settings }

        public String Title { get; set; }
        public String Path { get; set; }
        public ItemTypes ItemType { get; set; }
    }
}
