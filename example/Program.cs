using System;

// Draws a three-slice pie chart with GraphClass, as a page would, and writes it to the file
// named by the first argument.
class Program
{
    static int Main(string[] Args)
    {
        try
        {
            obdeVia.GraphClass Graph = new obdeVia.GraphClass();
            Graph.Title = "Fruit sold";
            Graph.GraphType = 0;
            Graph.AddData("Apples", 30, "FF0000");
            Graph.AddData("Pears", 50, "00FF00");
            Graph.AddData("Plums", 20, "0000FF");
            Graph.GraphToFile(Args[0]);
            Console.WriteLine(Args[0]);
            return 0;
        }
        catch (Exception E)
        {
            Console.WriteLine(E.Message);
            return 1;
        }
    }
}
