/*
 * Consumes JSON position messages from the "direcciones" queue, attaches a street address to the
 * matching history row, and acknowledges each message once that row is saved. Main creates the
 * static Redis client, connection and channel before attaching the handler, which uses all three.
 * For each message the coordinates become a Redis key. A cache miss calls the HTTP lookup through
 * getAddress and httpGet, and the body is cached unless it is the "Error" sentinel. Main then
 * blocks on the console until Enter closes the connection.
 */
using System;
using System.Linq;
using System.Text;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using Newtonsoft.Json;
using FromRabbitMqtoAddress;
using System.Net.Http;
using CSRedis;
using System.Configuration;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;

namespace FromRabbitMqtoAddress
{
    class Program
    {
        public static ConnectionFactory factory  ;
        public static IConnection connection      ;
        public static IModel channel               ;
        public static IRedisClientSync csredis        ;


        static void Main(string[] args)
        {
            // Registers the SQLite provider under the invariant name "System.Data.SQLite" so that
            // DbProviderFactories lookups by that name resolve.
            DbProviderFactories.RegisterFactory("System.Data.SQLite", SQLiteFactory.Instance);

            csredis = new RedisClient("localhost");


                factory = new ConnectionFactory() { HostName = "localhost" };

                factory.UserName = "guest";
                factory.Password = "guest";
                factory.Port = 5672;

                factory.VirtualHost = "/";

                  connection = factory.CreateConnection();
                 channel    = connection.CreateModel();

            String queueName = "direcciones";
            // Nothing is declared here, so the "direcciones" queue and the "logs" exchange must
            // already exist on the broker. The bind uses an empty routing key.
            channel.QueueBind(queueName, "logs", "");

            Console.WriteLine(" [*] Waiting for logs.");
            
            var consumer = new EventingBasicConsumer(channel);

            
            // Runs once per delivered message. The message is acknowledged only after the save, so
            // when anything here throws it goes back to the queue once the channel closes.
            consumer.Received += (model, ea) => 
            {
                var body = ea.Body;
                var message = Encoding.UTF8.GetString(body);

                Console.WriteLine(" [x] {0}", message);

                GPS_Last t = JsonConvert.DeserializeObject <GPS_Last>(message);
                    
                // The invariant culture keeps '.' as the decimal separator on any machine locale,
                // so the ',' between the two values stays unambiguous. For example, -12.0464 and
                // -77.0428 give the key addres:-12.0464,-77.0428 and the same text in the query
                // string.
                string la = t.latitude.ToString(CultureInfo.InvariantCulture), lo = t.longitude.ToString(CultureInfo.InvariantCulture);
                string addres = csredis.Get("addres:"+la+","+lo);

                Console.WriteLine("--->"+addres+"<---");



                Console.WriteLine("--- Id ---> " + t.gps_info_last_auto_id);
                Console.WriteLine("--- l_date ---> " + t.l_datetime);
                Console.WriteLine("--- r_date ---> " + t.r_datetime);
                Console.WriteLine("--- La ---> " + t.latitude);
                Console.WriteLine("--- Lo ---> " + t.longitude);




                // Null means a cache miss. What getAddress returns is cached, but not "Error", so a
                // failed lookup is asked again next time.
                if (addres == null)
                {
                    addres = getAddress(la, lo);
                    if (addres != "Error")
                        csredis.Set("addres:" + la + "," + lo, addres);
                    Console.WriteLine("- from web -> " + addres);
                }
                else
                    Console.WriteLine("-----.-.-.----");




                using (ms03Entities db = new ms03Entities())
                {
                    Console.WriteLine("--------------------------------------");
                    Console.WriteLine("----------- antes save ---------------");
                    Console.WriteLine("--------------------------------------");





                    // SingleOrDefault gives null when no row matches and throws when more than one
                    // does, and in that case the message stays unacknowledged.
                    GPS_History dt = db.GPS_History.Where(p => p.sn_imei_id == t.sn_imei_id && p.r_datetime == t.r_datetime && p.l_datetime == t.l_datetime).SingleOrDefault();

                

                    if (dt != null)
                    {
                        dt.address = addres;

                        Console.WriteLine("");
                        Console.WriteLine("--> " + dt.r_datetime);
                        Console.WriteLine("--> " + dt.l_datetime);

                        Console.WriteLine("--------------------------------");
                        Console.WriteLine("----------- save ---------------");
                        Console.WriteLine("--------------------------------");
                    }
                    else
                    {
                        Console.WriteLine("------------------------------------------");
                        Console.WriteLine("----------- no lo encontro ---------------");
                        Console.WriteLine("------------------------------------------");
                    }

                    // This runs even when no row was found. The context then has no changes, so
                    // the message is still acknowledged and leaves the queue.
                    db.SaveChanges();
                    // Because multiple is false, only this delivery tag is acknowledged.
                    channel.BasicAck(ea.DeliveryTag, false);
                   
                }//Aqui termina el using
     


            };
            // autoAck is false: the handler acknowledges each message after its save.
            channel.BasicConsume(queueName, false, consumer);

            Console.WriteLine(" Press [enter] to exit.");
            Console.ReadLine();
            // Closing the connection stops delivery, and messages delivered but not yet
            // acknowledged return to the queue.
            connection.Close();
        }
        public static HttpClient client = new HttpClient();
        /// <summary>
        /// Blocks on both the request and the body read. A non-success status returns the literal
        /// "Error", which the handler treats as a failed lookup, while a transport failure throws
        /// out of .Result instead.
        /// </summary>
        public static string httpGet(string url)
        {
            
            HttpResponseMessage response = client.GetAsync(url).Result;
            if (response.IsSuccessStatusCode)
            {
                // by calling .Result you are performing a synchronous call
                var responseContent = response.Content;

                // by calling .Result you are synchronously reading the result
                string responseString = responseContent.ReadAsStringAsync().Result;

                Console.WriteLine(responseString);
                return responseString;

            }
            return "Error";
                
        
        }
        public static string getAddress(string la, string lo)
        {
            // With la "-12.0464" and lo "-77.0428" this appends ?la=-12.0464&lo=-77.0428 to the
            // configured geoUrl value, inserting both without URL encoding.
            string url = ConfigurationManager.AppSettings["geoUrl"] + "?la=" + la + "&lo=" + lo;
            Console.WriteLine(url);
            return  httpGet(url);
        }
    }
}
