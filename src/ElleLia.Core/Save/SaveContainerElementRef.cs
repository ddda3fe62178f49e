/*
 * Holds the string ID that names a register in the save tree.
 */
namespace ElleLia.Core.Save.Data
{
    public class SaveContainerElementRef
    {
        public SaveContainerElementRef(string p_id)
        {
            ID = p_id;
        }

        public string ID { get; }
    }
}
