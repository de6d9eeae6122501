/*
 * Describes one row of the Setting table, where SQLite assigns Id on insert and three option
 * fields follow.
 */
using System;
using SQLite;

namespace FlashLightApp.Helpers
{
    public class Setting
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int selectedTool { get; set; }
        public Boolean Repeater { get; set; }
        public double repeatVal { get; set; }

       
        public Setting() { }
        
    }
}
