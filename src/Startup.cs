/*
 * Registers cookie-based authentication with Facebook and Google sign-in, along with MVC
 * controllers and views. It then builds the request pipeline: error handling that depends on the
 * environment, static files, HTTPS redirection, routing, authentication, authorization and the
 * conventional controller route.
 */
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.Facebook;
using Microsoft.AspNetCore.Authentication.Google;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Net.Http;

namespace NorroRix
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {

            services.AddAuthentication(options =>
            {
                options.DefaultScheme = CookieAuthenticationDefaults.AuthenticationScheme;
            }).AddCookie()
              .AddFacebook(options =>
              {
                  // Bind first fills options from the Facebook configuration section, and the two
                  // assignments after it replace any AppId and AppSecret the section supplied; the
                  // Google handler follows the same order.
                  Configuration.GetSection("Facebook").Bind(options);
                  options.AppId = "YOUR_FACEBOOK_APP_ID";
                  options.AppSecret = "YOUR_FACEBOOK_APP_SECRET";
              })
              .AddGoogle(options =>
              {
                  Configuration.GetSection("Google").Bind(options);
                  options.ClientId = "YOUR_GOOGLE_CLIENT_ID";
                  options.ClientSecret = "YOUR_GOOGLE_CLIENT_SECRET";
              });

            services.AddControllersWithViews();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Home/Error");
                app.UseHsts();
            }

            var options = new StaticFileOptions();
            // Reuses the options' provider when it is a FileExtensionContentTypeProvider and
            // otherwise creates one, so the standard extension table is kept and .unityweb is
            // added with the octet-stream type.
            var provider = options.ContentTypeProvider as Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider ?? new Microsoft.AspNetCore.StaticFiles.FileExtensionContentTypeProvider();
            provider.Mappings.Add(".unityweb", "application/octet-stream");
            options.ContentTypeProvider = provider;
            app.UseStaticFiles(options);
            app.UseHttpsRedirection();

            app.UseRouting();
            // Authentication and authorization sit between UseRouting and UseEndpoints, so they
            // run after an endpoint is selected and before it executes.
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // Conventional route for controllers without attribute routes, where a missing
                // controller or action defaults to Home or Index.
                endpoints.MapControllerRoute(
                    name: "default",
                    pattern: "{controller=Home}/{action=Index}/{id?}");
            });
        }
    }
}
