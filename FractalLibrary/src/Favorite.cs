namespace FractalLibrary
{
	/// <summary>
	/// A favorite object contains a set of information for saving/loading a fractal.
	/// </summary>
	public class Favorite
    {
        /// <summary>
        /// The settings object is stored by reference, so later edits to it also change this
        /// favourite.
        /// </summary>
        public FractalSettings settings;
        public string path = "";

        public Favorite(FractalSettings settings, string path)
        {
            this.settings = settings;
            this.path = path;
        }
    }
}
