/*
 * Builds one row of a graphic list for a user search result. The row shows a flag image with the
 * user name, then the name, team and city. Each cell sorts by its own text. Read-only properties
 * return the raw constructor values.
 */
using System.Drawing;
using SelraNia.UI.GraphicList;

namespace SelraNia.UI.User.Add
{
    public class FindResultItem: GraphicListItem
    {
        public string Name
        {
            get
            {
                return name;
            }
        }

        public string UserName
        {
            get
            {
                return username;
            }
        }

        public int CountryCode
        {
            get
            {
                return country;
            }
        }

        public string Team
        {
            get
            {
                return team;
            }
        }

        public string City
        {
            get
            {
                return city;
            }
        }

        public FindResultItem(int cntry, string userName, string name, string city,string team)
        {
            GraphicListSubItem ico = new GraphicListSubItem();
            GraphicListSubItem usr = new GraphicListSubItem();
            GraphicListSubItem ctr = new GraphicListSubItem();
            GraphicListSubItem tm = new GraphicListSubItem();


            // The first cell carries both the country image and the user name, so sorting that
            // column orders by user name, not by country.
            ico.Image = Program.Countries.GetCountryImage(cntry);
            ico.Text = userName;
            ico.SortValue = userName;

            usr.Text = name;
            usr.SortValue = name;

            tm.Text = team;
            tm.SortValue = team;

            ctr.Text = city;
            ctr.SortValue = city;

            // The order of these Add calls sets the column order, and team is placed before city.
            this.Add(ico);
            this.Add(usr);
            this.Add(tm);
            this.Add(ctr);

            // The raw arguments are kept in fields so the properties return the original values
            // without reading the cells.
            this.city = city;
            this.team = team;
            this.username = userName;
            this.country = cntry;
            this.name = name;
        }


        private int country;
        private string name;
        private string username;
        private string team;
        private string city;
    }
}
