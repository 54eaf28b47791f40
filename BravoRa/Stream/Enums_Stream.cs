/*
 * Byte-backed enums for the stream code: one picks the draw routine for an object, the other picks
 * a GPU processor mode.
 */
namespace BravoRa.Stream
{
    #region enums used for stream

    public static class Enums_Stream
    {
        #region draw info

        /// <summary>
        /// Members number from 0 for Terrain_Draw to 7 for Animated_Draw, so inserting or
        /// reordering shifts later values.
        /// </summary>
        public enum DrawMethod : byte
        {
            Terrain_Draw,
            BasicGameObject_Draw,
            PropList_Draw,
            PropListAnimated_Draw,
            BillBoards_Draw,
            GPUObjectList_Draw,
            Shield_Draw,
            Animated_Draw
        }

        #endregion
        public enum GpuProcessorMode : byte { Indexed, Spatial }
    }

    #endregion
}
