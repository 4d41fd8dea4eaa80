/*
 * Three AirStreem program states; not_known is 0 and so the default value.
 */
namespace Device.AirStreem
{
    public enum AirStreemProgramStatus
    {
        not_known,
        wat_program,
        depend_program
    }
}
