/*
 * Gives the app's drawable resource ids fixed names under one static class, so callers pick icons
 * as Glyphs members; each constant only copies a Resource.Drawable id and holds no other logic.
 */
namespace Diarium
{
    /// <summary>
    /// The app's icons by their glyph names, as drawable resource ids (tag kinds, media sources and
    /// file kinds).
    /// </summary>
    internal static class Glyphs
    {
        public const int File__audio = Resource.Drawable.file__audio;
        /// <summary>
        /// Unlike its neighbours, this name points at the plus_24px drawable, not at a file__
        /// drawable of the same name.
        /// </summary>
        public const int File__ic_add_24px = Resource.Drawable.plus_24px;
        public const int File__ic_default_filetype_idx_24 = Resource.Drawable.file__ic_default_filetype_idx_24;
        public const int File__ic_folder_24px = Resource.Drawable.file__ic_folder_24px;
        public const int File__location = Resource.Drawable.file__location;
        public const int File__piwigo = Resource.Drawable.file__piwigo;
        public const int File__smile = Resource.Drawable.file__smile;
        public const int File__strava = Resource.Drawable.file__strava;
        public const int File__system = Resource.Drawable.file__system;
        public const int Folder_24 = Resource.Drawable.folder_24;
        public const int Person_24 = Resource.Drawable.person_24;
        public const int Place_24 = Resource.Drawable.place_24;
    }
}
